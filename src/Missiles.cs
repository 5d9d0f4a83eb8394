/*
 * Fires a volley of missiles on Fire2 once a cooldown has refilled. The weapon turns itself off at
 * start unless GameManager resources reach level2requirement. WeaponsGUI reads auxCd and totalCd
 * to draw the cooldown bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Missiles : MonoBehaviour
{

    public float force=1.5f;

    public int numMissiles = 5;
    public float missilCd = 0.2f;
    [HideInInspector] public float auxCd=20;
    public float totalCd;

    Animator anim;
    public int nivel;
    private int resources;

    public GameObject missil;
    public GameObject shootPos;
    private GameObject auxMis;
    // Start is called before the first frame update
    void Start()
    {
        // The timer starts full, so the first volley is ready at once.
        auxCd = totalCd;
        anim = transform.parent.GetComponent<Animator>();
        var gm = GameManager.Instance;
        resources = gm.resources;

        if (resources < gm.level2requirement)
        {
            gameObject.SetActive(false);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (auxCd < totalCd)
        {
            auxCd += Time.deltaTime;
        }
        else if (Input.GetAxis("Fire2") == 1)
        {
            // The coroutine is started by name, which lets the volley wait between missiles.
            StartCoroutine("shoot");
        }



    }
    IEnumerator shoot()
    {
        // Resetting before the first yield stops Update from starting a second volley on the next
        // frame.
        auxCd = 0;
        for(int i=0; i < numMissiles; i++)
        {
            anim.Play("Shoot");
            missil.transform.position = shootPos.transform.position;
            missil.transform.eulerAngles = shootPos.transform.eulerAngles + new Vector3(0, 0, 90);
            missil.transform.Rotate(Vector3.forward * 90);
            auxMis = Instantiate(missil);
            // Force grows with the index and is diagonal in world space, whatever the aim. With
            // force 1.5, i=0 gets (150,150) and i=4 gets (390,390).
            auxMis.GetComponent<Rigidbody2D>().AddForce(new Vector3(60 + 40 * (i + 1), 60 + 40 * (i + 1), 0) * force);
            yield return new WaitForSeconds(missilCd);
        }
    }
}
