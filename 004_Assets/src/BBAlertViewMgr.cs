/*
 * Forwards the title and message to the native alert view.
 */
using Assets.Scripts.Native;
using UnityEngine;

public static class BBAlertViewMgr
{
    public static void
    ShowAlertView(string _title, string _message, bool _showAlert)
    {
        NativeTools.ShowAlertView(_title, _message);
    }
}
