/*
 * Tutorial page panel matched by tutorialName; GoToStep shows it, sets its UIStatus and passes
 * parameters to its visible locale labels.
 */
using UnityEngine;

public class GUITutorialDocument : MonoBehaviour
{
	public string tutorialName;
	
	public void GoToStep(int step, params object[] parameters)
	{
        gameObject.SetActive(true);
        // Steps count from 1, so step 1 selects status 0.
        UIStatus.SetStatus(gameObject, step - 1, false);
		var labels = GetComponentsInChildren<GUILocaleLabel>();
		foreach(var label in labels) {
			if(label.gameObject.activeInHierarchy) {
				label.Params = parameters;
			}
		}
	}
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
