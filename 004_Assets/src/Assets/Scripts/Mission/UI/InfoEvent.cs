/*
 * Immutable UI message describing an info display. It carries the localized text and header ids,
 * an optional texture and string mapper, a unique id, and how the text is annotated (message,
 * popup or image, opened, or opened and closed externally).
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.UI
{
    public class InfoEvent : LogicUiEvent
    {
        public enum ETextAnnotationMode
        {
            Invalid,
            MessageOpen,
            MessageOpenExternal,
            MessageCloseExternal,
            PopupOpenConfirm,
            PopupOpenExternal,
            PopupCloseExternal,
            ImageOpen,
            ImageOpenExternal,
            ImageCloseExternal,
            /// <summary>
            /// Auto has the same value as Invalid, so the two compare equal.
            /// </summary>
            Auto = Invalid,
        }

        /// <summary>
        /// Every argument is copied as given, without checks. _immediate is the only optional
        /// parameter and defaults to false.
        /// </summary>
        public InfoEvent(EInfoEventType _infoType, int _textId, ETextAnnotationMode _annotationMode,
            int _headerTextId, Texture _texture, StringMapper _stringMapper, int _uniqueId, bool _immediate = false)
        {
            StringMapper = _stringMapper;
            InfoType = _infoType;
            TextId = _textId;
            AnnotationMode = _annotationMode;
            HeaderTextId = _headerTextId;
            UniqueId = _uniqueId;
            Texture = _texture;
            Immediate = _immediate;
        }

        public bool Immediate { get; private set; }

        public EInfoEventType InfoType { get; private set; }

        public int TextId { get; private set; }

        public ETextAnnotationMode AnnotationMode { get; private set; }

        public int HeaderTextId { get; private set; }

        public StringMapper StringMapper { get; private set; }

        /// <summary>
        /// UniqueId is stored as passed; the constructor does not generate it.
        /// </summary>
        public int UniqueId { get; private set; }

        public Texture Texture { get; private set; }
    }
}
