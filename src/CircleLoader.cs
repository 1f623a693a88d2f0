/*
 * Spins the shadow and wheel images around the screen's forward axis while animating is true,
 * picking a new speed every 0.2 seconds. ResetAnimation snaps both images back to zero rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleLoader : MonoBehaviour {

	public Image shadow;
	public Image wheel;

	private float randomRotationFactor = 50f;
	private float timer = 1f;

	public bool animating {
		get;
		set;
	}

	void Start()
	{
		ResetAnimation();
	}

	public void ResetAnimation()
	{
		shadow.transform.rotation = Quaternion.identity;
		wheel.transform.rotation = Quaternion.identity;
	}

	void Update()
	{
		if (animating)
		{
			AnimateLoading();

			timer += Time.deltaTime;
			if (timer >= 0.2f)
			{
				timer -= 0.2f;
				// The speed is a coin flip between slow (0–100 degrees per second) and fast
				// (400–500), so the spin stutters. Because timer starts at 1, the first few
				// animating frames each pick a new speed until the surplus drains.
				randomRotationFactor = Random.Range(0, 2) == 0 ? Random.Range(0f, 100f) : Random.Range(400f, 500f);
			}
		}
	}

	private void AnimateLoading()
	{
		shadow.transform.Rotate(Vector3.forward * randomRotationFactor * Time.deltaTime);
		wheel.transform.Rotate(Vector3.forward * randomRotationFactor * Time.deltaTime);
	}
}
