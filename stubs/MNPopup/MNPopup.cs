// Stand-in for the native popup plugin (MNPopup): Show logs the title and message; no button is pressed.
using System;
using UnityEngine;

public class MNPopup
{
    private readonly string _title;
    private readonly string _message;

    public MNPopup(string title, string message)
    {
        _title = title;
        _message = message;
    }

    public void AddAction(string title, Action action)
    {
    }

    public void AddDismissListener(Action listener)
    {
    }

    public void Show()
    {
        Debug.Log("Popup: " + _title + ": " + _message);
    }
}
