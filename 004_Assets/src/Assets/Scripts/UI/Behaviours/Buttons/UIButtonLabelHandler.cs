/*
 * Lays out a button's optional icon or currency-resource sprite and its label inside a
 * UIAlignmentBox. Awake fixes the label's font and overflow settings and the box options, and
 * names the icon and label objects according to the second-position setting. Every setter and
 * every SetText or SetIcon call ends in UpdateVisuals. UpdateVisuals chooses resource, icon or
 * nothing for the sprite, shows the label only when it has text, narrows the label's bounds to
 * leave room for an active sprite, and asks the box to reposition.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	[RequireComponent(typeof(UIExtendedButton))]
	public class UIButtonLabelHandler : MonoBehaviour
	{
		private const int LABEL_FONT_SIZE = 48;
		private const int LABEL_MIN_SIZE = 40;
		private const string ICON_NAME = "#1 Icon";
		private const string ICON_SECOND_POS_NAME = "#2 Icon";
		private const string RESOURCE_NAME = "#3 Resource";
		private const string LABEL_NAME = "#2 Label";
		private const string LABEL_SECOND_POS_NAME = "#1 Label";

		#region Fields and Properties

		public AcierProtocol.EResourceType ResourceType
		{
			set
			{
				if(m_resourceType != value)
				{
					m_resourceType = value;
					UpdateVisuals();
				}
			}
		}

		public bool ShowResource
		{
			get { return m_showResource; }
			set
			{
				if (m_showResource != value)
				{
					m_showResource = value;
					UpdateVisuals ();
				}
			}
		}
		public bool ShowIcon
		{
			set
			{
				if(m_iconVisible != value)
				{
					// The stored flag stays false when no atlas or sprite name is set, whatever
					// value was passed.
					m_iconVisible = value && (m_atlas != null) && !string.IsNullOrEmpty (m_spriteName);
					UpdateVisuals ();
				}
			}
		}

		public bool ShowLabel
		{
			get { return m_showLabel; }
			set
			{
				if (m_showLabel != value)
				{
					m_showLabel = value;
					UpdateVisuals ();
				}
			}
		}

		public UIExtendedLabel Label
		{
			get { return m_label; }
		}

		public UISprite Sprite
		{
			get { return m_iconSprite; }
		}
		#endregion

		#region Member Variables
		[SerializeField] private UIExtendedLabel m_label;
		[SerializeField] private UISprite m_iconSprite;
		[SerializeField] private bool m_showResource;
		[SerializeField] private bool m_showLabel = true;
		[SerializeField] private UIAlignmentBox m_vBox;
		[SerializeField] private AcierProtocol.EResourceType m_resourceType;
		[SerializeField] private UIAtlas m_atlas;
		[SerializeField] private string m_spriteName;
		[SerializeField] private bool m_showIconOnSecondPosition;
		[SerializeField] private UIWidget m_contentContainer;

		private bool m_iconVisible;

		#endregion

		#region Behaviour
		void Awake()
		{
			if(m_label != null)
			{
				m_label.gameObject.name = m_showIconOnSecondPosition ? LABEL_SECOND_POS_NAME : LABEL_NAME;
				
				m_label.fontSize = LABEL_FONT_SIZE;
				m_label.color = Color.white;
				m_label.applyGradient = false;
				m_label.supportEncoding = false;
				m_label.maxLineCount = 2;
				// DynamicScale fits the text to the label's bounds, and UpdateLabel sets those
				// bounds from the content container.
				m_label.overflowMethod = UILabel.Overflow.DynamicScale;
				m_label.MinimumFontSize = LABEL_MIN_SIZE;
				m_vBox.MinPadding.x = 5;
			}

			m_vBox.AlignToPivot = true;
			m_vBox.HideInactive = true;
			m_vBox.Sorted = true;
			m_vBox.StrechWidget = false;

			// The icon starts visible only when both an atlas and a sprite name were serialized.
			m_iconVisible = m_atlas != null && !string.IsNullOrEmpty(m_spriteName);
			m_iconSprite.gameObject.name = m_showIconOnSecondPosition ? ICON_SECOND_POS_NAME : ICON_NAME;
		}

		void OnEnable()
		{
			m_iconSprite.onResize += OnSpriteResize;
			UpdateVisuals();
		}

		void OnDisable()
		{
			m_iconSprite.onResize -= OnSpriteResize;			
		}

		void OnSpriteResize ()
		{
			// A change in sprite size alters the layout, so the box is told to reposition.
			m_vBox.RepositionNow = true;
		}

		public void SetIcon(UIAtlas _atlas, string _spriteName)
		{
			// Unlike ShowIcon, this marks the icon visible even for a null atlas or an empty name;
			// SetIconImpl still keeps the object inactive in that case.
			m_iconVisible = true;
			m_atlas = _atlas;
			m_spriteName = _spriteName;
			SetIconImpl(_atlas, _spriteName);
			UpdateVisuals();
			m_vBox.RepositionNow = true;
		}

		public void SetText(StringId _id, StringMapper _mapper = null)
		{
			if(m_label != null)
			{
				m_label.UseLocalizedText = true;
				m_label.SetLocalizationKey(_id, _mapper);
				m_vBox.RepositionNow = true;
				// Setting text through either overload turns the label back on, even if ShowLabel
				// was set false before.
				ShowLabel = true;
				UpdateVisuals();
			}
		}

		public void SetText(string _text)
		{
			if(m_label != null)
			{
				m_label.UseLocalizedText = false;
				m_label.text = _text;
				m_vBox.RepositionNow = true;
				ShowLabel = true;
				UpdateVisuals();
			}
		}

		private void UpdateVisuals()
		{
			// A resource takes precedence over the custom icon, since both use the one sprite
			// object.
			if(m_showResource)
			{
				UpdateResource();
			}
			else if(m_iconVisible)
			{
				UpdateIcon();
			}
			else
			{
				m_iconSprite.gameObject.SetActive(false);
			}

			if(m_label != null)
			{
				m_label.gameObject.SetActive(ShouldShowLabel());
				UpdateLabel();
			}

			m_vBox.RepositionNow = true;
		}

		private bool ShouldShowLabel ()
		{
			// A localized label without a valid key stays hidden even when its text is not empty.
			if(m_label.UseLocalizedText && !m_label.LocalizationKey.Valid)
			{
				return false;
			}

			return m_showLabel && !string.IsNullOrEmpty(m_label.text);
		}

		private void UpdateLabel()
		{
			if(m_label == null)
			{
				return;
			}

			var iconSpriteIsActive = m_iconSprite.gameObject.activeSelf;
			if (iconSpriteIsActive) 
			{
				// Example: a 64-pixel icon plus padding 5 in a 400-wide container leaves the label
				// at most 331 pixels wide.
				var targetSize = m_iconSprite.width + m_vBox.MinPadding.x;
				//update our content container only because we use DynamicScale
				// in processText this method should be called, but it is only protected in the given NGUI version.
				m_contentContainer.Update (); 
				m_label.MaxBoxContainer = null;
				m_label.MaxBoxHeight = m_contentContainer.height;
				m_label.MaxBoxWidth = (int)((m_contentContainer.width)-targetSize);
			} 
			else 
			{
				// Without an icon, the label can use the whole container.
				m_label.MaxBoxContainer = m_contentContainer;
			}
			m_label.ProcessText();
		}

		private void UpdateIcon()
		{
			SetIconImpl(m_atlas, m_spriteName);
			m_iconSprite.gameObject.name = m_showIconOnSecondPosition ? ICON_SECOND_POS_NAME : ICON_NAME;
		}

		private void SetIconImpl (UIAtlas _atlas, string _spriteName)
		{
			m_iconSprite.atlas = _atlas;
			m_iconSprite.spriteName = _spriteName;
			m_iconSprite.MakePixelPerfect();
			// A resource sprite shows even while the custom icon is hidden, as long as an atlas
			// and a sprite name are present.
			var iconSpriteActive = _atlas != null && !string.IsNullOrEmpty(_spriteName) && (m_iconVisible || m_showResource);
			m_iconSprite.gameObject.SetActive(iconSpriteActive);
		}

		private void UpdateResource()
		{
			CurrencyDescription currencyDesc;
			if(SolraDor.Utils.Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int) m_resourceType, out currencyDesc))
			{
				var sharedAtlas = UIScreenManager.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Shared);

				SetIconImpl(sharedAtlas, currencyDesc.SmallIconName);
				m_iconSprite.gameObject.name = RESOURCE_NAME;
			}
			else
			{
				// Without a description for the resource type, no sprite is shown.
				m_iconSprite.gameObject.SetActive(false);
			}
		}
		#endregion
	}
}
