/*
 * Fades a collectable in when it is enabled, waits for a matching collider, then fades it out and
 * disables it. A counter runs from 0 past 1 over the intro or outro time and sets the alpha of
 * every SpriteRenderer in the hierarchy. The state decides whether the alpha rises or falls.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableInScene : MonoBehaviour {

	private enum State {
		Start,Idle,Destroy
	}
	[SerializeField]
	private List<string> TagToCompare;

	[SerializeField]
	private float IntroAnimationTime;
	[SerializeField]
	private float OutroAnimationTime;
	[SerializeField]
	private TriggerCallback TriggerCallBack;
	[SerializeField]
	private Animator CollectableAnimator;

	private State CurrentState;

	private float counter;


	void OnEnable() {
		CurrentState = State.Start;
		counter = 0;
	}

	void Awake(){
		// Starting fully transparent keeps the object from showing at full alpha before its first
		// fade step.
		FadeTo (transform, 0);
	}

	void Update () {
		// Fading continues until the counter passes 1.1, so the alpha reaches full (or zero when
		// leaving) before the state moves on.
		if (counter <= 1.1f) {
			float alpha = counter;
			float time = IntroAnimationTime;
			if (CurrentState.Equals (State.Destroy)) {
				alpha = 1 - counter;
				time = OutroAnimationTime;
			}
			FadeTo (transform, alpha);
			counter += Time.deltaTime / time;
		} else if (CurrentState.Equals (State.Start))
			CurrentState = State.Idle;
		else if (CurrentState.Equals (State.Destroy)) {
			gameObject.SetActive (false);
		}
	}

	void FadeTo(Transform tr,float alpha) {
		for (int i = 0; i < tr.childCount; i++) {
			FadeTo (tr.GetChild (i), alpha);
		}
		SpriteRenderer sp = tr.GetComponent<SpriteRenderer> ();
		if (sp != null) {
			Color colorem = sp.color;
			colorem.a = alpha;
			sp.color = colorem;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Only Idle accepts a pickup, so nothing is taken during the fade in or twice during the
		// fade out; the collider must be exactly a PolygonCollider2D with a listed tag.
		if (CurrentState.Equals (State.Idle) && other.GetType().Equals(typeof(PolygonCollider2D)) && TagToCompare.Contains(other.tag)) {
			// Resetting the counter restarts the fade, this time running from full alpha down to
			// zero.
			counter = 0;
			CurrentState = State.Destroy;
			if (CollectableAnimator) {
				CollectableAnimator.SetTrigger("Take");
			}
			if (TriggerCallBack != null)
				TriggerCallBack.Callback (other.transform);
				
		}
	}

}
