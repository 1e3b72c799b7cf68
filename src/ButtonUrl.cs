/*
 * Opens a fixed web page via Application.OpenURL when OpenUrl is called.
 */
using UnityEngine;

public class ButtonUrl : MonoBehaviour
{
    public string url;

    public void OpenUrl()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
    }
}
