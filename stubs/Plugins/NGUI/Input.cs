// Stand-in for NGUI: the controls and input (UICamera, UIButton, UIButtonMessage, UIButtonScale, UISlider, UIInput, UIPopupList, UIDragDropItem, SpinWithMouse). They hold their values and call their delegates; taps reach them as messages such as OnClick.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera that hands taps and drags to the UI objects of the layers in eventReceiverMask.
/// </summary>
public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = new LayerMask() { value = -1 };
    public bool useMouse = true;
    public bool useTouch = true;
    /// <summary>
    /// How far, in pixels, a press may move and still be a click, and how far it must move to be
    /// a drag; set on the camera's object.
    /// </summary>
    public float mouseClickThreshold;
    public float mouseDragThreshold;
    public float touchClickThreshold;
    public float touchDragThreshold;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

/// <summary>
/// On a click, sends functionName to target (to its own object when none is set), with its own
/// object as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    protected virtual void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonScale : MonoBehaviour
{
    /// <summary>
    /// The scale while pressed.
    /// </summary>
    public Vector3 pressed = Vector3.one;
}

/// <summary>
/// Holds a value from 0 to 1, shows it as the fill of its foreground sprite and calls onChange
/// when it changes.
/// </summary>
public class UISlider : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != mValue)
            {
                mValue = v;
                ForceUpdate();
                EventDelegate.Execute(onChange);
            }
        }
    }

    public void ForceUpdate()
    {
        UISprite sprite = foregroundWidget as UISprite;
        if (sprite != null)
        {
            sprite.fillAmount = mValue;
        }
    }
}

/// <summary>
/// A text field: holds its value, calls onChange when it changes and onSubmit on Submit.
/// </summary>
public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? string.Empty;
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    /// <summary>
    /// The player's typing: a phone's on-screen keyboard hands back the field's whole text.
    /// </summary>
    public void OnInput(string text)
    {
        value = text;
    }
}

/// <summary>
/// A choice among items: holds the chosen one and calls onChange when it changes.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue;

    public string value
    {
        get { return mValue; }
        set
        {
            if (value != mValue)
            {
                mValue = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

/// <summary>
/// An object that can be dragged and dropped; OnDropReleased hears the object it was dropped on.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public Action<GameObject> OnDropReleased;

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (OnDropReleased != null)
        {
            OnDropReleased(surface);
        }
    }
}

/// <summary>
/// Turns target as the object is dragged.
/// </summary>
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
}
