/*
 * Follows a target as the base class does, and hides its sprite whenever the followed object is
 * inactive in the hierarchy.
 */
using UnityEngine;

public class ShadowPositioner : TransformPositioner {

	[SerializeField]
	private SpriteRenderer spriteRenderer;

	protected override void LateUpdate() {
		base.LateUpdate ();
		if (spriteRenderer) {
			spriteRenderer.enabled = ObjectToFollow.gameObject.activeInHierarchy;
		}
	}
}
