/*
 * Keeps a pooled screen marker tied to a world object. Initialize requests one by pool code and
 * parents it under HealthBarController, and each LateUpdate moves it to the object's screen point,
 * clamped to the screen edges. When the object lies outside the view, the marker switches to an
 * indicator rotated toward it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMap : MonoBehaviour {

	#region Inspector fields

	[SerializeField]
	private float UpToGame;

	[SerializeField]
	private Vector2 Borders;

	[SerializeField]
	private string CodeCall;

	#endregion

	private RectTransform UIRectTr;

	Camera CameraObject;

	HealthMeter meter;

	#region Code property

	public string PoolCallCode {

		// A new code releases the current marker before requesting one from the new pool; an empty
		// code is ignored.
		set {

			if (string.IsNullOrEmpty(value)) {
				return;
			}

			CodeCall = value;

			if (UIRectTr) {
				UIRectTr.gameObject.SetActive(false);
				UIRectTr = null;
			}

			Initialize();

		}

	}

	#endregion

	#region monobehaviour callbacks

	private void Start () {
		Initialize();

	}

	private void OnDisable () {

		// The marker goes back to its pool, which may hand it to another ship, so this ship lets go
		// of it and asks for one again when it is enabled.
		if(UIRectTr) {
			UIRectTr.gameObject.SetActive(false);
			UIRectTr = null;
			meter = null;
		}

	}

	private void OnEnable () {

		if(UIRectTr) {
			UIRectTr.gameObject.SetActive(true);
		}

	}

	private void LateUpdate () {
		SetPosOfUI();
	}

	#endregion

	private void SetPosOfUI () {

		// CameraObject is set only by Initialize, so nothing moves before it runs.
		if (CameraObject == null)
			return;
		
		// More than 90 degrees from the camera's forward counts as behind, and the marker then
		// keeps its last position.
		bool isBehind = IsBehind (ObjectAngle ());

		if (!isBehind) {

			Vector2 pos = CameraObject.WorldToViewportPoint(transform.position + Vector3.up * UpToGame);
			Vector2 medVec = pos;

			pos.x *= Screen.width;
			pos.y *= Screen.height;

			// Borders are pixel margins: with (50, 30) on 1920 by 1080, x stays within 50 to 1870
			// and y within 30 to 1050.
			pos.x = Mathf.Clamp (pos.x, Borders.x, Screen.width - Borders.x);
			pos.y = Mathf.Clamp (pos.y, Borders.y, Screen.height - Borders.y);

			pos.x /= CanvasScaler.GetCanvasScale ();
			pos.y /= CanvasScaler.GetCanvasScale ();

			if(UIRectTr) {
				UIRectTr.anchoredPosition = pos;
			} else {
				Initialize();
			}

			// The unclamped viewport point decides whether the object is off-screen, while the
			// marker itself stays pinned at the clamped edge.
			if (medVec.x < 0 || medVec.x > 1 || medVec.y < 0 || medVec.y > 1) {

				meter.SetStatusOfLifeUI (false);

				// Treats the marker's position as a screen point, then points the indicator from
				// it toward the object.
				Vector3 medVec3D = CameraObject.ScreenToWorldPoint (UIRectTr.position);

				Vector3 diference = transform.position - medVec3D;

				float angle = (Mathf.Atan2 (diference.y, diference.x) * Mathf.Rad2Deg);

				meter.SetRotationOfGizmos (Quaternion.AngleAxis (angle, Vector3.forward));

			} else {
				meter.SetStatusOfLifeUI (true);
			}

		}

		if(!UIRectTr.gameObject.activeSelf || !UIRectTr.gameObject.activeInHierarchy) {
			UIRectTr.gameObject.SetActive(true);
		}

	}

	private float ObjectAngle () {

		Vector3 position = CameraObject.transform.position;
		Vector3 diference = transform.position - position;

		return Vector3.Angle (diference, CameraObject.transform.forward);

	}

	private bool IsBehind (float angle) {

		if (angle > 90.0f) {
			return true;
		}

		return false;

	}

	private void Initialize () {

		if(UIRectTr == null) {

			GameObject UIObject = ObjectFactory.Instance.RequestObjectFromPoolCode(CodeCall);
			HealthBarController.Instance.SaveObjectToUIHierarchy (UIObject.transform);

			UIRectTr = UIObject.GetComponent<RectTransform>();

			meter = UIObject.GetComponent<HealthMeter>();

			CameraObject = Camera.main;

		}

	}

	public void SetUserUIName (string name) {

		UserName UserUI = UIRectTr.gameObject.GetComponent<UserName>();

		if (UserUI != null) {
			UserUI.SetPlayerName (name.ToUpper());
		}

	}

	public void SetUIMeter (float percentage) {

		if (meter != null) {
			meter.SetPercentageOfHealth(percentage);
		}

	}

}
