/*
 * Steps through tutorial states, each shown by the panel at the same index in panels. Update waits
 * for the current state's condition: movement input, a mouse click, the enemy gone, the inverted
 * enemy gone, or a delivery. It then schedules NextState after a short delay, and invokingChange
 * stops it from scheduling again while that is pending. OnStateStart shows the new panel and
 * activates the object that state needs.
 */
using UnityEngine;

public class PhaseOneTutorial : MonoBehaviour
{
    public GameObject enemy;
    public GameObject invertedEnemy;
    public TutorialDeliveryPoint deliverZone;
    private TutorialState state;

    public GameObject[] panels;


    private bool invokingChange;
    // Start is called before the first frame update
    void Start()
    {
        OnStateStart();
    }

    // Update is called once per frame
    void Update()
    {

        switch (state)
        {
            case TutorialState.START:
                if ((Input.GetAxis("HorizontalPhase1") != 0f || Input.GetAxis("VerticalPhase1") != 0f) && !invokingChange)
                {
                    Invoke("NextState", 1);
                    invokingChange = true;
                }
                break;

            case TutorialState.PUSH:
                if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && !invokingChange)
                {
                    Invoke("NextState", 1);
                    invokingChange = true;
                }
                break;

            case TutorialState.ENEMY:
                // Unity's overloaded equality makes a destroyed object compare equal to null, so
                // this fires once the enemy has been destroyed.
                if (!invokingChange && enemy == null)
                {
                    Invoke("NextState", 0.5f);
                    invokingChange = true;
                }
                break;

            case TutorialState.INVERTED_ENEMY:
                if (!invokingChange && invertedEnemy == null)
                {
                    Invoke("NextState", 0.5f);
                    invokingChange = true;
                }
                break;


            case TutorialState.DELIVER:

                if (!invokingChange && deliverZone.hasDelivered())
                {
                    Invoke("NextState", 0.5f);
                    invokingChange = true;
                }
                break;

            case TutorialState.END:
                break;
        }
    }

    public void NextState()
    {
        invokingChange = false;
        // Advancing depends on TutorialState values being consecutive integers that match panel
        // indices.
        int next = (int)state + 1;
        // The state after the last one is never entered; the current state and its panel remain in
        // place.
        if (next >= (int)TutorialState.END)
        {
            Debug.Log("tutorial acabado");
        }
        else
        {
            SetStateChange(next);
        }
    }

    public void SetStateChange(int s)
    {
        // Hides the outgoing panel before switching, so panels must have an entry for every state
        // that gets entered.
        panels[(int)state].SetActive(false);
        state = (TutorialState)s;
        OnStateStart();
    }

    private void OnStateStart()
    {
        panels[(int)state].SetActive(true);
        switch (state)
        {
            case TutorialState.ENEMY:
                enemy.SetActive(true);
                break;
            case TutorialState.INVERTED_ENEMY:
                invertedEnemy.SetActive(true);
                break;
            case TutorialState.DELIVER:
                deliverZone.gameObject.SetActive(true);
                break;
        }

    }
}
