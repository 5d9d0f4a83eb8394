/*
 * Closes the tutorial on any key press or any Fire axis at 1, showing the gameplay objects again
 * and then hiding this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    TutorialPanelActivation tpa;

	void Start()
	{
        // Found once at Start.
        tpa = FindObjectOfType<TutorialPanelActivation>();
	}

	void Update()
    {
        if (Input.anyKeyDown || Input.GetAxis("Fire1") == 1 || Input.GetAxis("Fire2") == 1 || Input.GetAxis("Fire3") == 1 || Input.GetAxis("Fire4") == 1)
        {
            tpa.SetGameplayObjectsActive(true);
            gameObject.SetActive(false);
        }
    }
}
