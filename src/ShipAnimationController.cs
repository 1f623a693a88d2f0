/*
 * Plays a ship's attack and death animations and fades its whole sprite hierarchy. Enabling
 * restores full opacity and fires EnabledEvent after two end-of-frame waits. Die proceeds only
 * once the main controller reports the ship dying. Update then fades every child sprite out over
 * timeToDeactivate seconds, deactivates ParentShipToFade and runs the stored callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShipAnimationController : MonoBehaviour {
    [SerializeField] private Animator AnimationController;
    [SerializeField] private Transform ParentShipToFade;
    [SerializeField] private ShipMainController ShipController;
    [SerializeField] private UnityEvent EnabledEvent, DieEvent;
    private float counter, timeToDeactivate = 1.4f;
    private System.Action Callback;
    private WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();

    public ShipMainController ShipMainController {
        set { ShipController = value; }
    }

    public void Attack() {
        if (ShipController.IsShipDying()) {
            return;
        }

        AnimationController.SetTrigger("Attack");
    }

    public void Die(System.Action callback) {
        if (!ShipController.IsShipDying()) {
            return;
        }

        // counter is reset so the fade always starts from fully opaque.
        counter = 0;
        AnimationController.SetTrigger("Die");
        DieEvent.Invoke();
        Callback = callback;
    }

    private void OnEnable() {
        FadeTo(ParentShipToFade, 1f);
        StartCoroutine(CallEventAfterOneFrame());
    }

    private IEnumerator CallEventAfterOneFrame() {
        yield return frameEnd;
        yield return frameEnd;
        EnabledEvent.Invoke();
    }

    private void Update() {
        if (!ShipController.IsShipDying()) {
            return;
        }

        // counter runs to 1.1, so with timeToDeactivate 1.4 the fade lasts about 1.54 seconds
        // before deactivation.
        if (counter <= 1.1f) {
            FadeTo(ParentShipToFade, 1 - counter);
            counter += Time.deltaTime / timeToDeactivate;
        } else {
            ParentShipToFade.gameObject.SetActive(false);
            if(Callback != null) {
                Callback();
                // The callback is cleared so it runs only once even if Update keeps running.
                Callback = null;
            }
        }
    }

    /// <summary>
    /// This walks the hierarchy depth-first, children before parent, and skips objects without a
    /// SpriteRenderer.
    /// </summary>
    private void FadeTo(Transform tr, float alpha) {
        for(int i = 0; i < tr.childCount; i++) {
            FadeTo(tr.GetChild(i), alpha);
        }

        SpriteRenderer rend = tr.GetComponent<SpriteRenderer>();
        if (rend != null) {
            Color col = rend.color;
            col.a = alpha;
            rend.color = col;
        }
    }
}
