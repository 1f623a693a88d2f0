/*
 * Plays a one-shot effect: PositionCoin places the object and resets the counter, then each frame
 * eases it toward an offset target and fades its sprites until the counter reaches 1, which
 * deactivates it.
 */
using UnityEngine;

public class CoinAnimation : MonoBehaviour {

    [SerializeField] Vector3 MovementOffset;
    [SerializeField] float AnimationLength;
    [SerializeField] float LerpPos;

    Vector3 initPos;
    Vector3 targetPos;

    float counter;

    public void PositionCoin (Vector3 initPos)
    {
        this.initPos = initPos;

        transform.position = initPos;
        targetPos = initPos + MovementOffset;
        counter = 0;
    }

	void LateUpdate () {
        if (counter < 1f)
        {
            // Moves a frame-scaled fraction of the remaining distance, so motion eases out and may
            // never exactly reach the target.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * LerpPos);

            FadeTo(transform, 1 - counter);

            // Counter reaches 1 after about AnimationLength seconds; with 2 seconds at 60 fps it
            // gains about 0.0083 per frame.
            counter += Time.deltaTime / AnimationLength;
        }

        else
        {
            Deactivate();
        }
	}

    void Deactivate ()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Recurses through every descendant, so nested sprites fade too.
    /// </summary>
    void FadeTo(Transform tr, float alpha)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            FadeTo(tr.GetChild(i), alpha);
        }

        SpriteRenderer spriteObject = tr.GetComponent<SpriteRenderer>();

        if (spriteObject != null)
        {
            Color c = spriteObject.color;
            c.a = alpha;
            spriteObject.color = c;       
        }
    }
}
