/*
 * Shows an upper-cased message in a shared text for three seconds; a new message stops the old
 * timer, so the latest one gets its full time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RoomMessage : MonoBehaviour
{
    public static RoomMessage instance;
    public Text UIText;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void AddMessage(string message)
    {
        UIText.gameObject.SetActive(true);
        UIText.text = message.ToUpper();
        StopAllCoroutines();
        StartCoroutine(WaitSomeTime());
    }

    IEnumerator WaitSomeTime()
    {
        yield return new WaitForSeconds(3);
        UIText.gameObject.SetActive(false);
    }
}
