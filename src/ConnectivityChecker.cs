/*
 * Hides a no-connection popup at start, then polls connectivity. Each check waits a frame, tests
 * device reachability and then makes a web request. If both pass, it waits five seconds and starts
 * a fresh check. On any failure it shows the popup, publishes NO_CONNECTIVITY on the bus and stops
 * polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConnectivityChecker : MonoBehaviour {

	public GameObject noConnectionPopup;
	public Button homeButton;

	void Start () {
		noConnectionPopup.SetActive (false);
		StartCoroutine(Check());
		homeButton.onClick.AddListener (delegate() {
			GoMenu ();
			// Removing the listeners after the first click means later taps do nothing, so scene 0
			// is not requested again.
			homeButton.onClick.RemoveAllListeners();
		});
	}

	public void GoMenu () {
		SceneManager.LoadScene (0);
	}

    IEnumerator Check()
    {
        yield return new WaitForEndOfFrame();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
			Debug.Log ("NO NET");
            NoNet();
            yield break;
        }

		WWW www = new WWW ("http://google.com");
		yield return www;
		bool failed = www.error != null;
		www.Dispose ();
		if (failed) {
			Debug.Log ("NO NET");
			NoNet();
			yield break;
		}

        yield return new WaitForSeconds(5.0f);
        StartCoroutine(Check());
	}

	void NoNet () {
		noConnectionPopup.SetActive (true);
		SimpleBus.PublishGameEvent (GameEvent.NO_CONNECTIVITY, null);
	}

}
