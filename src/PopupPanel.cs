using Assets.Scripts.Framework.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * Defines a panel used to display temporarily a message on the screen.
 */
public class PopupPanel : MonoBehaviour
{
    public Text message;
    public Button closeButton;

    /**
	 * Disables the panel.
	 */
    private void Awake()
    {
        // Starts hidden; only a POPUP event handled by Pop makes it visible.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    public void Initialize()
    {
        Debug.Log(gameObject.GetInstanceID());
        SimpleBus.SubscribeGameEvent(GameEvent.POPUP, Pop);
    }

    /**
	 * Displays the message that has been specified in the data on the screen
	 * until the close button is pressed.
	 */
    public void Pop(Dictionary<string, object> data)
    {
        gameObject.SetActive(true);
        // Throws if data is null or has no "message" key.
        message.text = data["message"].ToString();

        // add close button listener
        closeButton.onClick.AddListener(Close);
    }

    private void Close()
    {
        // remove close button listener
        closeButton.onClick.RemoveListener(Close);

        gameObject.SetActive(false);
        // After one close, further POPUP events are ignored until Initialize subscribes again.
        SimpleBus.UnSubscribeGameEvent(GameEvent.POPUP, Pop);
        // change STATE
        SimpleBus.PublishGameEvent(GameEvent.NEXT_STEP, null);
    }

    /**
	 * Destroys the popup.
	 */
    public void Destroy()
    {
        SimpleBus.UnSubscribeGameEvent(GameEvent.POPUP, Pop);
        closeButton.onClick.RemoveListener(Close);
    }
}
