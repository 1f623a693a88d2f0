/*
 * Runs a tutorial of four steps and an end, driven by NEXT_STEP and PREV_STEP bus events, pointing
 * a pulsing finger image at buttons. Progress lives in two PlayerPrefs flags. Reaching step 2 is
 * saved, so a restart resumes there, and finishing is saved, so the tutorial does not start again.
 * Destroy unsubscribes both handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager
{
	private const string STEP_2_KEY = "TUTORIAL_STEP_2";
	private const string END_KEY = "TUTORIAL_END";

	private State state;
	private bool isInStepTwo;
	private bool isTutorialEnd;

	private FingerController fingerController;

	enum State
	{
		START,
		STEP_1,
		STEP_2,
		STEP_3,
		STEP_4,
		END
	}

	UIElements uiElements;

	public TutorialManager( UIElements uiElements)
	{
		// A missing key reads as 0, so a first run starts with both flags false.
		isInStepTwo = PlayerPrefs.GetInt(STEP_2_KEY, 0) != 0;
		isTutorialEnd = PlayerPrefs.GetInt(END_KEY, 0) != 0;

		Debug.Log(string.Format("st2: {0} | te: {1}", isInStepTwo, isTutorialEnd));
		// With both flags clear the tutorial starts from the popup. With only step 2 saved it
		// starts at STEP_1, so the first NextStep enters step 2 directly. Once ended, nothing is
		// set up and fingerController stays null.
		if (!isInStepTwo && !isTutorialEnd)
		{
			this.uiElements = uiElements;
			state = State.START;
			SimpleBus.SubscribeGameEvent(GameEvent.PREV_STEP, PreviousStep);
			SimpleBus.SubscribeGameEvent(GameEvent.NEXT_STEP, NextStep);
			fingerController = uiElements.fingerImage.gameObject.AddComponent<FingerController>();
			NextStep();
		}
		else if (isInStepTwo && !isTutorialEnd)
		{
			this.uiElements = uiElements;
			state = State.STEP_1;
			SimpleBus.SubscribeGameEvent(GameEvent.PREV_STEP, PreviousStep);
			SimpleBus.SubscribeGameEvent(GameEvent.NEXT_STEP, NextStep);
			fingerController = uiElements.fingerImage.gameObject.AddComponent<FingerController>();
			NextStep();
		}
	}

	public void PreviousStep (Dictionary<string, object> data = null)
	{
		// Only steps 3 and 4 can go back; other states ignore the event.
		switch (state)
		{
			case State.STEP_3:
				EnterStep_2();
				state = State.STEP_2;
				break;
			case State.STEP_4:
				EnterStep_3();
				state = State.STEP_3;
				break;
		}
	}

	public void NextStep(Dictionary<string, object> data = null)
	{
		switch (state)
		{
			case State.START:
				EnterStep_1();
				state = State.STEP_1;
				break;
			case State.STEP_1:
				EnterStep_2();
				state = State.STEP_2;
				break;
			case State.STEP_2:
				EnterStep_3();
				state = State.STEP_3;
				break;
			case State.STEP_3:
				EnterStep_4();
				state = State.STEP_4;
				break;
			case State.STEP_4:
				EnterEnd();
				state = State.END;
				break;

		}
	}

	private void EnterStep_1()
	{
		Debug.Log("// popup says You have enough gold to buy a new ship! Let's buy it!");
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("message", "YOU HAVE ENOUGH GOLD TO BUY A NEW SHIP! LET'S BUY IT!");
		SimpleBus.PublishGameEvent(GameEvent.POPUP, data);
		TrackTutorialEvent ();
	}
	private void EnterStep_2()
	{
		// Saved on entry, so leaving before the end resumes at step 2 next time.
		PlayerPrefs.SetInt(STEP_2_KEY, 1);
		Debug.Log("// place hand icon on the right arrow");
		if (uiElements.rightButton != null)
		{
			fingerController.SetPosition(uiElements.rightButton.transform.position + Vector3.right * 30, true);
		}
		TrackTutorialEvent ();
	}
	private void EnterStep_3()
	{
		Debug.Log("// place hand icon on the buy button\n\t\t// save state only here, if player does not complete step 3 return to step 2");
		if (uiElements.confirmButton != null)
		{
			fingerController.SetPosition(uiElements.confirmButton.transform.position + Vector3.up * 20, true);
		}
		TrackTutorialEvent ();
	}
	private void EnterStep_4()
	{
		Debug.Log("// hide tutorial elements");
		if (uiElements.leftButton != null)
		{
			fingerController.SetPosition(uiElements.leftButton.transform.position, true);
		}
		TrackTutorialEvent ();
	}
	private void EnterEnd()
	{
		PlayerPrefs.SetInt(END_KEY, 1);
		Debug.Log("// remove everything related to tutorial");
		// Hides the finger by deactivating its parent.
		fingerController.SetPosition(Vector3.zero, false);
		TrackTutorialEvent ();
	}

	/// <summary>
	/// Clears only the progress flags; the per-state tracking flags stay set.
	/// </summary>
	public void ResetTutorial()
	{
		PlayerPrefs.SetInt(STEP_2_KEY, 0);
		PlayerPrefs.SetInt(END_KEY, 0);
	}

	/// <summary>
	/// Each state name is its own PlayerPrefs flag, so a step is reported once per device. Callers
	/// run this before state changes, so it records the state being left: entering step 1 reports
	/// START, 0.
	/// </summary>
	void TrackTutorialEvent () {
		if (PlayerPrefs.GetInt(state.ToString(), 0) == 0) {
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add ("tutorial_step", ((int)state).ToString());
			parameters.Add ("game_index", Globals.sscManager.GetGameIndex().ToString());
			GA.TrackEvent ("tutorial", parameters);

			PlayerPrefs.SetInt (state.ToString(), 1);
		}
	}

	public void Destroy () {
		SimpleBus.UnSubscribeGameEvent(GameEvent.PREV_STEP, PreviousStep);
		SimpleBus.UnSubscribeGameEvent(GameEvent.NEXT_STEP, NextStep);
	}

	private class FingerController : MonoBehaviour
	{
		private Vector3 toPos;
		private bool scaleUp;
		private float scaleFactor = 1;

		/// <summary>
		/// Shrinks quickly, 4 per second from 1 to 0.7 in 0.075 s, then grows back at 0.5 per
		/// second over 0.6 s.
		/// </summary>
		private void Update()
		{
			if (scaleUp)
			{
				scaleFactor += Time.deltaTime * .5f;
				if (scaleFactor >= 1)
				{
					scaleUp = false;
				}
			}
			else
			{
				scaleFactor -= Time.deltaTime * 4f;
				if (scaleFactor <= .7f)
				{
					scaleUp = true;
				}
			}

			transform.localScale = Vector3.one * scaleFactor;


		}

		public void SetPosition( Vector2 position, bool isEnabled)
		{
			// The reset scale lasts only until the next Update reapplies scaleFactor.
			transform.localScale = Vector3.one;
			transform.parent.gameObject.SetActive(isEnabled);
			GetComponent<RectTransform>().position = position;
		}
	}

}
