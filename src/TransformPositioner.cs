using UnityEngine;

public class TransformPositioner : MonoBehaviour {

	[SerializeField]
	protected Transform ObjectToFollow;
	[SerializeField]
	protected Vector3 PosOffset;
	[SerializeField]
	protected Vector3 RotationOffset;

	Vector3 localOffset;

    protected void OnEnable() {
		// Resets the scaled offset on every enable.
		localOffset = PosOffset;
	}
	protected virtual void LateUpdate() {
        transform.position = ObjectToFollow.position + localOffset ;
        transform.eulerAngles = ObjectToFollow.eulerAngles + RotationOffset;
	}

	public void SetShadowPercentage(float percentage) {
		// Scales the inspector offset, so calls do not compound: 0.5 always gives half of PosOffset.
		localOffset = PosOffset * percentage;
	}
}
