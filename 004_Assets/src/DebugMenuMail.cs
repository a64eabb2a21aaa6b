/*
 * Debug menu page that asks the server, through cheat requests, to generate test mails, and also
 * sends SMS, WhatsApp, e-mail and broadcast messages through SendMessageManager. OnOpen clears the
 * loaded flag and requests the friend list. Its callback runs Reset, which builds the friend,
 * mail-type and attachment-name arrays, and only after that does OnMenu draw anything. The
 * selected mail type indexes s_CheatTypes, and each Draw section appears only for the type it
 * serves. Sending builds CheatParameters for ProfileManager.UserProfileCheat, while the cache box
 * reads and clears MailCache.
 */
using System;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using UnityEngine;
using SolraDor.Debug.UI;

/// <summary>
/// Not localized, usage of s_CheatTypes is strongly depending on AcierCheatManager.cs
/// We do expect an indexed list, and the dropdown will be populated by name.
/// Okay for debug menu, not okay for any localization.
/// </summary>
public class DebugMenuMail : DebugMenuItem
{
    /// <summary>
    /// Member order matters because Reset turns these names into the attachment grid in declaration
    /// order, and the chosen int goes out as Param2: None is 0, Resource 1, Item 2.
    /// </summary>
    private enum ESystemType
    {
        None, Resource, Item
    }

    /// <summary>
    /// Indexes both s_CheatTypes and m_mailNames, which Reset builds in the same order; Reset puts
    /// it back to 0, which is SEND_FRIEND_MAILS.
    /// </summary>
    private int m_typeIndex;
    private string m_subject;
    private string m_body;
    /// <summary>
    /// Position in m_friends and m_friendNames, which Reset fills in matching order, so one index
    /// serves both the grid label and the sender id.
    /// </summary>
    private int m_selectedFriendIndex;
    /// <summary>
    /// Holds only profiles whose friendType is Friend; Reset leaves an empty array rather than null
    /// when the profile has no friend data.
    /// </summary>
    private FriendProfile[] m_friends;
    /// <summary>
    /// Stays false from OnOpen until the friend callback has run Reset, so OnMenu never touches the
    /// name arrays before they exist.
    /// </summary>
    private bool m_loaded;
    private ESystemType m_systemType;
    private string[] m_systemNames;
    private string[] m_friendNames;
    private string[] m_mailNames;

    /// <summary>
    /// Reset does not touch these message fields, so their typed text survives closing and
    /// reopening the menu.
    /// </summary>
    private string m_phoneNumber = string.Empty;
    private string m_smsMsg = string.Empty;
    private string m_whatsappMsg = string.Empty;
    private string m_email = string.Empty;
    private string m_subjectMsg = string.Empty;
    private string m_bodyMsg = string.Empty;
    private string m_text = string.Empty;
    
    public DebugMenuMail()
    {
    }

    /// <summary>
    /// Array order sets both the grid button order and the meaning of m_typeIndex, so reordering it
    /// changes which cheat an existing index sends.
    /// </summary>
    private static readonly int[] s_CheatTypes = new[] { 
        (int) CheatRequest.CheatType.SEND_FRIEND_MAILS,
        (int) CheatRequest.CheatType.SEND_MISSION_MAILS,
        (int) CheatRequest.CheatType.SEND_SYSTEM_MAILS,
        (int) CheatRequest.CheatType.SEND_HIRELING_MAILS
    };

    void Awake()
    {
    }

    /// <summary>
    /// Casts the stored int back to the enum; an index outside the four entries would throw here.
    /// </summary>
    private CheatRequest.CheatType MailType
    {
        get { return (CheatRequest.CheatType)s_CheatTypes[m_typeIndex]; }
    }

    #region implemented abstract members of DebugMenuItem
    public override string GetName()
    {
        return "Mail";
    }

    public override void OnApply()
    {
    }

    /// <summary>
    /// If networking or the profile manager is not ready, this returns with m_loaded false and the
    /// page stays blank until it is opened again. The callback ignores its argument and rebuilds
    /// everything from the current profile.
    /// </summary>
    public override void OnOpen()
    {
        m_loaded = false;
        if (!IsDataStoreInitialized)
        {
            return;
        }
        var profileManager = StateManager.Instance.ProfileManager;
        profileManager.GetMyFriends(_ar =>
        {
            Reset();
            m_loaded = true;
        });
    }

    /// <summary>
    /// Draws the cheat-mail block and then the outside-message block, each in its own vertical and
    /// horizontal group.
    /// </summary>
    public override void OnMenu()
    {
        if (!m_loaded)
        {
            return;
        }
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        DrawMail();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        DrawSendEmailOrSMS();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    void DrawMail()
    {
        GUILayout.BeginVertical();
        DrawMailType();
        DrawSystemType();
        DrawSender();
        DrawHirelingOptions();
        DrawSubject();
        DrawBody();
        DrawButtons();
        GUILayout.Space(10f);
        DrawCache();
        GUILayout.EndVertical();
    }

    void DrawSystemType()
    {
        if (MailType != CheatRequest.CheatType.SEND_SYSTEM_MAILS)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("Attachment Type: ");
        // The grid has 3 columns, so the three ESystemType names fit on one row; the returned
        // index is cast straight back to the enum.
        m_systemType = (ESystemType)GUILayout.SelectionGrid((int)m_systemType, m_systemNames, 3, "toggle");
        GUILayout.EndHorizontal();
    }

    void DrawMailType()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Mail Type: ");
        m_typeIndex = GUILayout.SelectionGrid(m_typeIndex, m_mailNames, 3, "toggle");
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// For friend mails the button is disabled when there are no friends, because SendMail would
    /// otherwise index an empty m_friends. The previous GUI.enabled value is restored so later
    /// controls are not greyed out.
    /// </summary>
    void DrawButtons()
    {
        GUILayout.BeginHorizontal();
        bool enabled = GUI.enabled;
        GUI.enabled = MailType != CheatRequest.CheatType.SEND_FRIEND_MAILS || (m_friends != null && m_friends.Length > 0);
        if (GUILayout.Button("Send mail"))
        {
            SendMail(MailType);
        }
        GUI.enabled = enabled;
        GUILayout.EndHorizontal();
    }

    void DrawBody()
    {
        if (MailType != CheatRequest.CheatType.SEND_FRIEND_MAILS)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        // The 400-pixel minimum height gives the body a large multi-line edit box; the text is
        // stored every frame.
        m_body = GUILayout.TextArea(m_body, GUILayout.MinHeight(400));
        GUILayout.EndHorizontal();
    }

    void DrawSubject()
    {
        if (MailType != CheatRequest.CheatType.SEND_FRIEND_MAILS)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("Subject: ");
        m_subject = GUILayout.TextField(m_subject);
        GUILayout.EndHorizontal();
    }

    void DrawSender()
    {
        if (MailType != CheatRequest.CheatType.SEND_FRIEND_MAILS)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("Sender: ");
        // Uses 4 columns, so with six friends the buttons wrap into rows of 4 and 2.
        m_selectedFriendIndex = GUILayout.SelectionGrid(m_selectedFriendIndex, m_friendNames, 4, "toggle");
        GUILayout.EndHorizontal();
    }

    void DrawHirelingOptions()
    {
        if (MailType != CheatRequest.CheatType.SEND_HIRELING_MAILS)
        {
            return;
        }
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Flush Mails"))
        {
            // Sends the same hireling cheat type as Send mail, but with only Param4 set to "true"
            // and no Param1.
            StateManager.Instance.ProfileManager.UserProfileCheat(CheatRequest.CheatType.SEND_HIRELING_MAILS, String.Empty, new CheatParameters { Param4 = "true" });
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// The header and body counts are read every frame, so they show the cache size right after
    /// Clear Directory is pressed.
    /// </summary>
    private void DrawCache()
    {
        GUILayout.BeginVertical("box");
        GUILayout.Label("Mail Cache:");
        GUILayout.BeginHorizontal();
        GUILayout.Label("Usage:");
        GUILayout.Label(string.Format("Headers: {0}", MailCache.NumberOfHeaders));
        GUILayout.Label(string.Format("Bodies: {0}", MailCache.NumberOfBodies));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Clear Directory"))
        {
            MailCache.Clear();
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Every branch sets Param1 to 1. System mails add the attachment type, and friend mails add
    /// the sender id, body and subject. Hireling mails set Param2 to 1 and Param3 to null. The
    /// default throw is not reachable from the grid, since s_CheatTypes holds only these four
    /// types.
    /// </summary>
    void SendMail(CheatRequest.CheatType _type)
    {
        switch (_type)
        {
            case CheatRequest.CheatType.SEND_SYSTEM_MAILS:
                StateManager.Instance.ProfileManager.UserProfileCheat(_type, String.Empty, new CheatParameters { Param1 = 1, Param2 = (int)m_systemType });
                break;
            case CheatRequest.CheatType.SEND_MISSION_MAILS:
                StateManager.Instance.ProfileManager.UserProfileCheat(_type, String.Empty, new CheatParameters { Param1 = 1 });
                break;
            case CheatRequest.CheatType.SEND_FRIEND_MAILS:
                // Needs m_friends to be non-empty, which DrawButtons enforces by disabling the
                // button.
                FriendProfile from = m_friends[m_selectedFriendIndex];
                StateManager.Instance.ProfileManager.UserProfileCheat(_type, String.Empty, new CheatParameters{ Param1 = 1, Param3= from.id, Param4 = m_body, Param5=m_subject});
                break;
            case CheatRequest.CheatType.SEND_HIRELING_MAILS:
                StateManager.Instance.ProfileManager.UserProfileCheat(_type, string.Empty, new CheatParameters { Param1 = 1, Param2 = 1, Param3 = null });
                break;
            default:
                throw new ArgumentOutOfRangeException("_type");
        }
    }

    void Reset()
    {
        if (StateManager.Instance.ProfileManager.Profile.friends != null && StateManager.Instance.ProfileManager.Profile.friends.friendProfiles != null)
        {
            // Filters to EFriendType.Friend entries, so other friend types never appear as
            // possible senders.
            m_friends = StateManager.Instance.ProfileManager.Profile.friends.friendProfiles.Where(_x => _x.friendType==EFriendType.Friend).ToArray();
        }
        else
        {
            m_friends = new FriendProfile[0];
        }
        m_subject = String.Empty;
        m_body = String.Empty;
        m_typeIndex = 0;
        // Attachment labels come straight from the enum names, giving "None", "Resource" and
        // "Item".
        m_systemNames = Enum.GetNames(typeof (ESystemType));
        m_mailNames = new string[s_CheatTypes.Length];
        for (int i = 0; i < s_CheatTypes.Length; i++)
        {
            // Labels are the raw enum names, which is why this page is not localized.
            m_mailNames[i] = ((CheatRequest.CheatType)s_CheatTypes[i]).ToString();
        }
        m_friendNames = new string[m_friends.Length];
        for (int i = 0; i < m_friends.Length; i++)
        {
            FriendProfile friend = m_friends[i];
            // Each label has the form userName(userIdHash), so two friends with the same display
            // name can still be told apart.
            m_friendNames[i] = String.Format("{0}({1})", friend.userName, friend.userIdHash);
        }
    }

    bool IsDataStoreInitialized
    {
        get
        {
            // All three must hold before the friend request is attempted; the check short-circuits
            // left to right, so ProfileManager is only read when a network-enabled Main exists.
            return (Main.Instance != null && Main.Instance.IsNetworkEnabled && StateManager.Instance.ProfileManager != null);
        }
    }

    /// <summary>
    /// Each message kind gets its own labelled box with text fields that keep their values between
    /// frames, plus a button that sends the current text.
    /// </summary>
    private void DrawSendEmailOrSMS()
    {
        GUILayout.BeginVertical("Box");

        GUILayout.Label("Send SMS");
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("phone number:");
        m_phoneNumber = GUILayout.TextField(m_phoneNumber);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("message: ");
        m_smsMsg = GUILayout.TextField(m_smsMsg);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Send SMS"))
        {
            SendSMS(m_phoneNumber, m_smsMsg);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("Send Whatsapp Message");
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("message: ");
        m_whatsappMsg = GUILayout.TextField(m_whatsappMsg);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Send Whatsapp message"))
        {
            SendWhatsapp(m_whatsappMsg);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("Send E-mail");
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("email:");
        m_email = GUILayout.TextField(m_email);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("Subject: ");
        m_subjectMsg = GUILayout.TextField(m_subjectMsg);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("Message: ");
        m_bodyMsg = GUILayout.TextField(m_bodyMsg);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Send E-mail"))
        {
            SendEmail(m_email, m_subjectMsg, m_bodyMsg);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("Send Text Message To All");
        GUILayout.BeginHorizontal("Box");
        GUILayout.Label("message: ");
        m_text = GUILayout.TextField(m_text);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Send message to multiple targets"))
        {
            SendMessageToAll(m_text);
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// All four senders pass MessageType.Undefined and forward the raw field text to
    /// SendMessageManager.SendMessage.
    /// </summary>
    private void SendSMS(string _phoneNumber, string _message)
    {
        SendMessageManager.SendMessage.SendSMS(_phoneNumber, _message, SendMessageManager.MessageType.Undefined);
    }

    private void SendWhatsapp(string _message)
    {
        SendMessageManager.SendMessage.SendWhatsapp(_message, SendMessageManager.MessageType.Undefined);
    }

    private void SendEmail(string _email, string _subject, string _body)
    {
        SendMessageManager.SendMessage.SendEmail(_email, _subject, _body, SendMessageManager.MessageType.Undefined);
    }

    private void SendMessageToAll(string _message)
    {
       SendMessageManager.SendMessage.SendMessageToAll(_message, SendMessageManager.MessageType.Undefined);
    }
    #endregion
}
