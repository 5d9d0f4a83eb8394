/*
 * In Awake, shows the tutorial panel only on lap 1, with the gameplay objects hidden until
 * TutorialPanel closes it. On later laps the gameplay objects show at once.
 */
using UnityEngine;

public class TutorialPanelActivation : MonoBehaviour
{
    public GameObject tutorialPanel;
    public GameObject[] gameplayObjects;

	void Awake()
	{
        bool b = GameManager.Instance.lap == 1;

        tutorialPanel.SetActive(b);

        foreach(var o in gameplayObjects){ o.SetActive(!b); }
	}

    public void SetGameplayObjectsActive(bool b)
	{
        foreach (var o in gameplayObjects) { o.SetActive(b); }
    }
}
