/*
 * Keeps an orthographic camera framing the player ship together with a list of other observed
 * transforms. Each frame, Update moves the camera toward the average position of the player and
 * the observed objects. It also eases the orthographic size toward the player's distance from the
 * farthest observed object, clamped to a range, or back to the size used when the player is alone.
 * Other code registers and unregisters targets through AddTransform and RemoveTransform, and both
 * the averaging pass and the farthest-object pass drop entries whose objects have gone inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	#region private vars
	
	[SerializeField]
	protected Transform PlayerShip;
	[SerializeField]
	protected Camera watchCamera;
    [SerializeField]
    protected float minOrthoSizeAlone;
    [SerializeField]
    private Vector2 ClampCameraSizes;
    [SerializeField]
    protected float TimeToChangeCameraPos;

    /// <summary>
    /// Set in Awake, so it refers to whichever controller awoke last.
    /// </summary>
    public static CameraController Instance;
	//objects that camera should watch
	List<Transform> ObservedTransform 		= new List<Transform>();
	
	#endregion
	
	#region public methods ======================================================
    public Transform PlayerControllerShip{
        set{
            PlayerShip = value;
            }
        }

    protected void Awake() {
        Instance = this;
    }

    public void AddTransform(Transform pos) {
		// Duplicates and the player ship itself are rejected, so each target counts once in the
		// average.
		if (!ObservedTransform.Contains (pos) && !pos.Equals(PlayerShip))
			ObservedTransform.Add (pos);
	}
	#endregion

	public void RemoveTransform(Transform pos) {
		if (ObservedTransform.Contains (pos))
			ObservedTransform.Remove (pos);
	}

    public virtual void SetSizes(float OrthoAloneSize,Vector2 MinMaxSize) {
        minOrthoSizeAlone = OrthoAloneSize;
        ClampCameraSizes = MinMaxSize;
        }

    public float GetCurrentSize() {
        return minOrthoSizeAlone;
        }

    protected virtual void Update() {

		 Vector3 pos = ReturnMedianVector ();
        // The lerp factor is deltaTime times TimeToChangeCameraPos, so a larger value makes the
        // camera follow faster; z keeps the camera's own depth.
        transform.position = Vector3.Lerp(transform.position,new Vector3(pos.x,pos.y,transform.position.z), Time.deltaTime * TimeToChangeCameraPos);
        
        float newSize = minOrthoSizeAlone;
        // With nobody observed or no player, the size eases back to minOrthoSizeAlone. Otherwise it
        // is the player's distance to the farthest ship, clamped to ClampCameraSizes.x..y.
        if (ObservedTransform.Count > 0 && PlayerShip != null){
            newSize = Vector3.Distance(PlayerShip.position, MostDistanceObjectPos());
            newSize = Mathf.Clamp (newSize, ClampCameraSizes.x, ClampCameraSizes.y);
        }
        watchCamera.orthographicSize = Mathf.Lerp(watchCamera.orthographicSize, newSize,Time.deltaTime * TimeToChangeCameraPos);
       
    }

	/// <summary>
	/// Starts from the player ship and keeps whichever observed object lies farthest from it,
	/// removing inactive entries as it walks the list.
	/// </summary>
	protected Vector3 MostDistanceObjectPos() {

		Transform result = PlayerShip;

		for (int i = 0; i < ObservedTransform.Count; i++) {
			if(!ObservedTransform[i].gameObject.activeInHierarchy){
				RemoveTransform (ObservedTransform [i]);
				// Removing an entry shifts the next one into slot i, so that slot is looked at again.
				i--;
				continue;
				}
			if(result == null || Vector3.Distance(PlayerShip.position,result.position) < 
			       Vector3.Distance(PlayerShip.position,ObservedTransform[i].position))
			result = ObservedTransform[i];
		}
		return result.position;
	}

	protected Vector3 ReturnMedianVector(){
        
		if (PlayerShip != null && PlayerShip.gameObject.activeSelf) {
			Vector3 media = PlayerShip.position;
			for (int i = 0; i < ObservedTransform.Count; i++) {
				if (!ObservedTransform [i].gameObject || !ObservedTransform [i].gameObject.activeInHierarchy) {
					RemoveTransform (ObservedTransform [i]);
					i--;
					continue;
					}
				media += ObservedTransform [i].position;
			}
			// The +1 counts the player ship, whose position seeded the sum; for example, the
			// player at (0,0) and one target at (4,2) give (2,1).
			return media / (ObservedTransform.Count + 1);
		} else {
            // Clearing PlayerShip makes Update skip the sizing step, and returning the camera's
            // own position holds it in place.
            PlayerShip = null;
			return transform.position;
        }
	}
}
