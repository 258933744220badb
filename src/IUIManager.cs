/*
 * Declares the OnEvent callback type, which takes one object. It also declares a UI manager
 * interface whose close, open, reopen, destory and hide each take one object, and a nine-cell
 * ScreenPosition enum.
 */
using UnityEngine;
using System;


public delegate void OnEvent(System.Object obj);
public interface IUIManager
{

    void close(System.Object arg);

    void open(System.Object arg);

    void reopen(System.Object arg);

    void destory(System.Object arg);

    void hide(System.Object arg);
}

public enum ScreenPosition
{
    UpperLeft,
    UpperMiddle,
    UpperRight,
    Left,
    Middle,
    Right,
    LowerLeft,
    LowerMiddle,
    LowerRight
}
