/*
 * Shows a staged "connecting" banner. BannerOpen drops the banner in from above. When the drop
 * tween completes, it starts the spinner and a chain of coroutines: a reachability check, a web
 * request, then random waits while the status text steps through the messages, ending with loading
 * scene 1. A failed check shows the last message and stops the spinner. BannerClose hides
 * everything, but it does nothing while the banner is still tweening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FakeLoading : MonoBehaviour {

	public GameObject banner;
	public GameObject loader;
	public Text statusText;
	public Button closeButton;

	private static readonly string[] networkMessages = new string[5]
	{
		"Checking for active network connection...",
		"Connecting to server...",
		"Looking for a room...",
		"Joining room...",
		"ERROR: Cannot connect to internet!"
	};

	public void BannerOpen()
	{
		gameObject.SetActive(true);
		closeButton.gameObject.SetActive(true);
		closeButton.onClick.AddListener(BannerClose);
		statusText.text = networkMessages[0].ToUpper();
		// The tween is set up only when none is running, so a second open during the drop does not
		// push the banner up another screen height.
		if (!LeanTween.isTweening(banner))
		{
			// Raising the banner by a screen height and tweening it back down by the same amount
			// ends it where it started.
			banner.transform.localPosition += new Vector3(0, Screen.height, 0);
			LeanTween.moveLocalY(banner, banner.transform.localPosition.y - Screen.height, 0.8f).setEase(LeanTweenType.easeOutBounce).onComplete += () => {
				loader.GetComponent<CircleLoader>().animating = true;
				StartCoroutine(CheckNetConnection());
			};
		}
	}

	private void NoNet()
	{
		statusText.text = networkMessages[4].ToUpper();
		loader.GetComponent<CircleLoader>().animating = false;
		loader.GetComponent<CircleLoader>().ResetAnimation();
	}

	IEnumerator CheckNetConnection()
	{
		yield return new WaitForSeconds(0.5f);
		statusText.text = networkMessages[1].ToUpper();
		yield return new WaitForEndOfFrame();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			NoNet();
			yield break;
		}

		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null)
		{
			NoNet();
		} else {
			StartCoroutine(ConnectToServer());
		}
		// StartCoroutine returns at ConnectToServer's first yield, so the request is disposed
		// after the next stage has already begun.
		www.Dispose();
	}

	IEnumerator ConnectToServer()
	{
		// The banner spends three to five seconds on "looking for a room", then zero to three
		// seconds on "joining".
		float secondsToWait = Random.Range (3f, 5f);
		statusText.text = networkMessages[2].ToUpper();
		yield return new WaitForSeconds (secondsToWait);
		StartCoroutine (WaitForSessionStart());
	}

	IEnumerator WaitForSessionStart () {
		statusText.text = networkMessages[3].ToUpper();
		float secondsToWait = Random.Range (0f, 3f);
		yield return new WaitForSeconds (secondsToWait);
		Dictionary<string, string> gaData = new Dictionary<string, string>();
		gaData.Add ("ship_type", Globals.PlayerShipType.ToString());
		gaData.Add ("game_index", Globals.sscManager.GetGameIndex().ToString());
		GA.TrackEvent ("start", gaData);
		SceneManager.LoadScene (1);
	}

	/// <summary>
	/// Pausing goes through BannerClose, so the same mid-tween guard applies.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused)
		{
			BannerClose ();
		}
	}

	public void BannerClose()
	{
		if (LeanTween.isTweening(banner))
		{
			return;
		}
		loader.GetComponent<CircleLoader>().animating = false;
		loader.GetComponent<CircleLoader>().ResetAnimation();
		closeButton.onClick.RemoveListener(BannerClose);
		gameObject.SetActive(false);
	}
	
}
