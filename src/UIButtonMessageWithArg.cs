using UnityEngine;

/// <summary>
/// A UIButtonMessage that sends args, rather than its own object, with the message, so one
/// handler can tell the buttons of a list apart.
/// </summary>
public class UIButtonMessageWithArg : UIButtonMessage
{
    public string args;

    protected override void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, args, SendMessageOptions.DontRequireReceiver);
    }
}
