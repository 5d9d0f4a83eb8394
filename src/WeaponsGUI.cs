/*
 * Fills the cooldown icons each frame from the Missiles and Player timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsGUI : MonoBehaviour
{
    public Image[] weapons;
    public Player player;
    private Missiles mis;
    // Start is called before the first frame update
    void Start()
    {
        mis = GameObject.FindObjectOfType<Missiles>();
    }

    // Update is called once per frame
    void Update()
    {
        // FindObjectOfType skips inactive objects, so while Missiles is off no bar is drawn and
        // the search is tried again next frame.
        if (mis == null)
        {
            mis = GameObject.FindObjectOfType<Missiles>();
            return;
        }
        weapons[0].fillAmount = mis.auxCd / mis.totalCd;
        // The drone bar shows only while the drone is idle and stays empty while it is out or
        // coming back.
        if (player.dronePhase == 0)
        {
            weapons[1].fillAmount = player.auxDrone / player.droneCd;
        }
        else
        {
            weapons[1].fillAmount = 0;
        }

        // The laser bar also fills during laser on-time, since auxLaser counts then too.
        weapons[2].fillAmount = player.auxLaser / player.laserCd;

    }


}
