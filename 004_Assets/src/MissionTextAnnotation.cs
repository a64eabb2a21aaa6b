/*
 * Shows a tutorial message, popup or image through the logic interface while the node is active.
 * OnPostRead starts an asynchronous texture load for image types. OnActivate chooses open and
 * close modes from the annotation type and sends the open event, waiting for the texture first if
 * it is still loading. The id returned by the open event is used by OnDeactivate to send the
 * matching close event.
 */
using System.Collections;
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.UI.InfoEvent;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;


public class MissionTextAnnotation : MissionBase<MissionTextAnnotationData>
{
    private const string TextureBasePath = "UI/Texture/Tutorial/";

    private int m_uniqueInfoId;

    private ResourceRequest m_resourceRequest;

    private ETextAnnotationMode m_openMode;
    private ETextAnnotationMode m_closeMode;

    public override void OnActivate()
    {
        base.OnActivate();
        // Only the External types get a close mode. The others keep Invalid, so deactivation sends
        // nothing and their UI is left to close itself. Unknown types behave like Message.
        switch (Data.Type)
        {
            case AcierProtocol.EMissionTextAnnotationType.Message:
                m_openMode = ETextAnnotationMode.MessageOpen;
                m_closeMode = ETextAnnotationMode.Invalid;
                break;

            case AcierProtocol.EMissionTextAnnotationType.MessageExternal:
                m_openMode = ETextAnnotationMode.MessageOpenExternal;
                m_closeMode = ETextAnnotationMode.MessageCloseExternal;
                break;

            case AcierProtocol.EMissionTextAnnotationType.PopupConfirm:
                m_openMode = ETextAnnotationMode.PopupOpenConfirm;
                m_closeMode = ETextAnnotationMode.Invalid;
                break;

            case AcierProtocol.EMissionTextAnnotationType.PopupExternal:
                m_openMode = ETextAnnotationMode.PopupOpenExternal;
                m_closeMode = ETextAnnotationMode.PopupCloseExternal;
                break;

            case AcierProtocol.EMissionTextAnnotationType.Image:
                m_openMode = ETextAnnotationMode.ImageOpen;
                m_closeMode = ETextAnnotationMode.Invalid;
                break;

            case AcierProtocol.EMissionTextAnnotationType.ImageExternal:
                m_openMode = ETextAnnotationMode.ImageOpenExternal;
                m_closeMode = ETextAnnotationMode.ImageCloseExternal;
                break;

            default:
                m_openMode = ETextAnnotationMode.MessageOpen;
                m_closeMode = ETextAnnotationMode.Invalid;
                break;
        }

        // A pending load is waited on in a coroutine, so the open event carries the loaded
        // texture.
        if (m_resourceRequest != null && !m_resourceRequest.isDone)
        {
            StartCoroutine(WaitForResource());
            return;
        }
        SendInfoEvent();
    }


    public override void OnDeactivate()
    {
        base.OnDeactivate();
        if (m_closeMode != ETextAnnotationMode.Invalid)
        {
            // -1 stands in the text slot, and m_uniqueInfoId names which open event to close.
            LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, -1, m_closeMode, 0, null, m_uniqueInfoId, false);
        }
    }

    public override void OnPostRead(MissionBaseData _nodeData)
    {
        base.OnPostRead(_nodeData);
        // Reset on every read so a texture request from earlier data is not reused.
        m_resourceRequest = null;
        if (Data.Type == AcierProtocol.EMissionTextAnnotationType.Image || Data.Type == AcierProtocol.EMissionTextAnnotationType.ImageExternal)
        {
            if (!string.IsNullOrEmpty(Data.Texture))
            {
                // The texture name is resolved under TextureBasePath inside Resources. An empty
                // name starts no load.
                m_resourceRequest = Resources.LoadAsync<Texture2D>(TextureBasePath + Data.Texture);
            }
        }
    }

    private IEnumerator WaitForResource()
    {
        yield return m_resourceRequest;
        SendInfoEvent();
    }

    private void SendInfoEvent()
    {
        // Stays null when no load was started or the asset is not a Texture, and the event is sent
        // without an image.
        Texture tex = null;
        if (m_resourceRequest != null)
        {
            tex = m_resourceRequest.asset as Texture;
        }
        m_uniqueInfoId = LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.TextAnnotation, Data.TextId, m_openMode, Data.HeaderTextId, tex, null, true);
    }
}
