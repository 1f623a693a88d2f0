/*
 * Walks a two-panel tutorial with one button. StartTutorial shows the first panel and hooks the
 * button, and each click moves on. The click after the second panel calls endCallback and destroys
 * the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

	enum TutorialState
	{
		START,
		STEP_1,
		STEP_2,
		END
	}

	public GameObject[] panels;

	public Button button;
	public Text buttonText;

	private TutorialState tState;

	Action endCallback;

	public void StartTutorial(Action endCallback)
	{
		gameObject.SetActive(true);
		tState = TutorialState.START;
		NextStep();
		button.onClick.AddListener(NextStep);
		this.endCallback = endCallback;

	}

	private void NextStep()
	{
		switch (tState)
		{
			
			case TutorialState.START:
				ActivatePanel(0);
				ChangeButtonText("next");
				tState = TutorialState.STEP_1;
				break;
			case TutorialState.STEP_1:
				ActivatePanel(1);
				ChangeButtonText("ok");
				tState = TutorialState.STEP_2;
				break;
			case TutorialState.STEP_2:
				Destroy();
				tState = TutorialState.END;
				break;
		}
	}

	private void ActivatePanel( int index)
	{
		for (int i = 0;i < panels.Length; i++)
		{
			// Only the panel at index stays visible.
			panels[i].SetActive(i == index);
		}
	}

	private void ChangeButtonText( string text)
	{
		buttonText.text = text.ToUpper();
	}

	private void Destroy()
	{
		endCallback();
		button.onClick.RemoveAllListeners();
		// With an argument this resolves to Unity's Object.Destroy, not this method.
		Destroy(gameObject);
	}

}
