using Assets.Scripts.Tracking;
using UnityEngine;

public class SendMessageAndroid : SendMessageBase
{
    public override bool IsWhatsappInstalled()
    {
        // A new native object is made on every call.
        AndroidJavaObject messageObject = new AndroidJavaObject("com.acid.plugins.messages.SendMessage");
        return messageObject.Call<bool>("IsWhatsappInstalled");
    }

    public override void SendEmail(string _email, string _subject, string _body,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    {
        // The subject and body are percent-encoded. Only spaces are percent-encoded in the
        // address; its other characters go into the URL as given.
        System.Text.StringBuilder sb = new System.Text.StringBuilder("mailto:");
        sb.Append(_email);
        sb.Append("?subject=" + System.Uri.EscapeDataString(_subject ?? string.Empty));
        sb.Append("&body=" + System.Uri.EscapeDataString(_body ?? string.Empty));

        Application.OpenURL(sb.ToString().Replace(" ", "%20"));

        // Tracking happens only for friend invites, after the URL has been opened, and reports the
        // medium label "Email".
        if (_type == SendMessageManager.MessageType.FriendInvite)
        {
            TrackingManager.InviteFriendTrackPoint(SendMessageManager.GetMessageMedium(SendMessageManager.MessageMedium.Email), true);
        }
    }

    public override void SendSMS(string _recipients, string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    {
        // Recipients are inserted without any encoding; the message is percent-encoded.
        Application.OpenURL(string.Format("sms:{0}?body={1}", _recipients, System.Uri.EscapeDataString(_message ?? string.Empty)));

        if (_type == SendMessageManager.MessageType.FriendInvite)
        {
            TrackingManager.InviteFriendTrackPoint(SendMessageManager.GetMessageMedium(SendMessageManager.MessageMedium.SMS), true);
        }
    }

    public override void SendWhatsapp(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    {
        // Returns without any message or tracking when the app is absent; _type is not used in
        // this method.
        if (!IsWhatsappInstalled())
        {
            return;
        }

        string url = string.Format("whatsapp://send?text={0}", System.Uri.EscapeDataString(_message ?? string.Empty));
        Application.OpenURL(url.Replace(" ", "%20"));
    }

    public override void SendMessageToAll(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    {
        AndroidJavaObject messageObject = new AndroidJavaObject("com.acid.plugins.messages.SendMessage");
        // Hands the raw text to the plugin's "SendText"; no encoding is applied and _type is
        // ignored.
        messageObject.Call("SendText", _message);
    }

    public override void SendMessageThroughClipboard(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    {
        Assets.Scripts.Native.NativeTools.CopyToClipboard(_message);
    }
}

public class SendMessageBase
{
    /// <summary>
    /// Default for platforms without support: reports not installed, and every send method below
    /// returns without doing anything.
    /// </summary>
    public virtual bool IsWhatsappInstalled()
    {
        return false;
    }

    public virtual void SendEmail(string _email, string _subject, string _body,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    { }

    public virtual void SendSMS(string _recipients, string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    { }

    public virtual void SendWhatsapp(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    { }

    public virtual void SendMessageToAll(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    { }

    public virtual void SendMessageThroughClipboard(string _message,
        SendMessageManager.MessageType _type = SendMessageManager.MessageType.Undefined)
    { }
}

/// <summary>
/// Overrides nothing, so every call behaves like SendMessageBase.
/// </summary>
public class SendMessageIOS : SendMessageBase
{
}

public class SendMessageManager
{
    /// <summary>
    /// Filled lazily by the SendMessage getter and never replaced afterwards.
    /// </summary>
    static private SendMessageBase m_sendMessageMgr = null;

    public enum MessageMedium
    {
        Email = 0,
        SMS = 1,
        Whatsapp = 2,
        Clipboard = 3
    }

    public enum MessageType
    {
        FriendInvite = 0,
        Undefined = 1,
    }

    /// <summary>
    /// Gives the label passed to tracking; values outside the enum give an empty string.
    /// </summary>
    public static string GetMessageMedium(MessageMedium _type)
    {
        switch (_type)
        {
            case MessageMedium.Email: return "Email";
            case MessageMedium.SMS: return "SMS";
            case MessageMedium.Whatsapp: return "Whatsapp";
            case MessageMedium.Clipboard: return "Clipboard";
            default: return string.Empty;
        }
    }

    static public SendMessageBase SendMessage
    {
        get
        {
            // Created on first read only; the platform chosen then is used for every later call.
            if (m_sendMessageMgr == null)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_sendMessageMgr = new SendMessageIOS();
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    m_sendMessageMgr = new SendMessageAndroid();
                }
                else
                {
                    m_sendMessageMgr = new SendMessageBase(); //Dummy send message
                }
            }

            return m_sendMessageMgr;
        }
    }
}
