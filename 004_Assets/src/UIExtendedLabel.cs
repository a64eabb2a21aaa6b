/*
 * Extends the NGUI label with localized text, per-language font tweaks, device-dependent font
 * sizes and number formatting. Text comes either from a localization key with optional variables,
 * re-read on enable and whenever the key changes, or from direct setters that switch localization
 * off so it cannot overwrite them. The font size follows the layout family named by TagNameId once
 * the UI layout manager exists, with a coroutine polling each end of frame until it does.
 * SetAbbreviatedNumberIfNotFit arms a one-time check that swaps in an abbreviated number when the
 * processed text does not fit.
 */
using UnityEngine;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using System.Collections;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Utils;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/BB/UI/Extended Label")]
public class UIExtendedLabel : UILabel
{
    [SerializeField]
    private string m_tagNameId = string.Empty;

    public string TagNameId
    {
        get
        {
            return m_tagNameId;
        }
        set
        {
            if (m_tagNameId == value)
            {
                return;
            }

            // Going from no tag to a tag records the current size as the fallback; clearing the
            // tag restores it before the layout update, which then leaves the label alone because
            // the tag is empty.
            if (mPlayMode)
            {
                if (m_tagNameId == string.Empty)
                {
                    m_originalFontSize = fontSize;
                }
                else if (value == string.Empty)
                {
                    fontSize = m_originalFontSize;
                }
            }

            m_tagNameId = value;

            UpdateDeviceLayout();
        }
    }

    [SerializeField]
    private bool m_useLocalizedText;

    [SerializeField]
    private int m_localizationKey = -1;

    private int m_originalFontSize;
    private int m_originalSpacingY;
    private StringMapper m_localizationVariables;
    private bool m_checkIfTextFits;
    private long m_unformattedNumber;

    public bool UseLocalizedText
    {
        get
        {
            return m_useLocalizedText;
        }
        set
        {
            m_useLocalizedText = value;

            if (gameObject.activeInHierarchy && m_useLocalizedText)
            {
                OnLanguageChange();
            }
        }
    }

    public StringId LocalizationKey
    {
        get
        {
            return (StringId)m_localizationKey;
        }
        set
        {
            m_localizationKey = (int)value;

            // -1 marks no key; assigning it leaves the current localization flag untouched.
            if (m_localizationKey != -1)
            {
                m_useLocalizedText = true;
            }

            // Old variables belong to the previous key and are dropped; SetLocalizationKey is the
            // way to pass new ones.
            m_localizationVariables = null;

            OnLanguageChange();
        }
    }

    public UILayoutManager LayoutManager
    {
        get
        {
            // Null in edit mode and until UiMain is available, which is what
            // WaitForValidLayoutManager polls for.
            if (!Application.isPlaying) { return null; }
            if (UiMain.IsAvailable) { return UiMain.Instance.LayoutManager; }
            else { return null; }
        }
    }

    public string LocalizedText
    {
        get
        {
            return text;
        }
        set
        {
            // Turning localization off keeps OnEnable and language changes from replacing this
            // text.
            m_useLocalizedText = false;
            text = value;
        }
    }

    public void ClearFormatFlags()
    {
        m_unformattedNumber = 0;
        m_useLocalizedText = false;
        m_checkIfTextFits = false;
    }


    public void SetNumber(long _number)
    {
        m_unformattedNumber = _number;
        m_useLocalizedText = false;
        text = LocalizationManager.Instance.GetInteger(_number);
    }

    public void SetAbbreviatedNumberIfNotFit(long _number)
    {
        m_unformattedNumber = _number;
        m_useLocalizedText = false;
        // OnProcessTextFinished consumes this flag once the formatted text has been processed.
        m_checkIfTextFits = true;
        text = LocalizationManager.Instance.GetInteger(_number);
    }

    public void SetLocalizationKey(StringId _key, StringMapper _variables = null)
    {
        if (_key == null) return;

        m_localizationKey = (int)_key;

        if (m_localizationKey != -1)
        {
            m_useLocalizedText = true;
        }

        m_localizationVariables = _variables;

        OnLanguageChange();
    }

    protected override void Awake()
    {
        base.Awake();
        // Originals are captured once so later per-language and layout changes apply to the base
        // values instead of stacking on earlier ones.
        m_originalFontSize = fontSize;
        m_originalSpacingY = spacingY;
    }

    protected override void OnStart()
    {
        UpdateDeviceLayout();
        base.OnStart();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (m_useLocalizedText)
        {
            OnLanguageChange();
        }

        if (LayoutManager != null)
        {
            OnDeviceLayoutChanged();
        }
        else
        {
            StartCoroutine(WaitForValidLayoutManager());
        }

        ConfigFont();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Also ends a pending WaitForValidLayoutManager; OnEnable starts it again if the manager
        // is still missing.
        StopAllCoroutines();
    }

    private IEnumerator WaitForValidLayoutManager()
    {
        while (LayoutManager == null)
        {
            yield return new WaitForEndOfFrame();
        }
        OnDeviceLayoutChanged();
    }

    private void OnLanguageChange()
    {
        ConfigFont();

        if (m_useLocalizedText)
        {
            text = LocalizationManager.Instance.Get((StringId)m_localizationKey, m_localizationVariables);
        }
    }

    private void ConfigFont()
    {
        FontConfig fontConfig;
        // With no font config for the current language, the previous offsets and spacing stay as
        // they are.
        if (UIDataMapper.IsAvailable && UIDataMapper.Instance.FontConfigs.TryGetValue((int)LocalizationManager.Instance.CurrentLanguage, out fontConfig))
        {
            GlyphOffsetY = fontConfig.GlyphOffsetY;
            // Added to the value captured in Awake, so with spacingY 2 and LineSpacing 3 it stays
            // 5 across repeated calls instead of growing.
            spacingY = m_originalSpacingY + fontConfig.LineSpacing;
            MixedOffsetY = fontConfig.MixedOffsetY;
        }
    }

    private void OnDeviceLayoutChanged()
    {
        UpdateDeviceLayout();
    }

    private void UpdateDeviceLayout()
    {
        if (mPlayMode && !string.IsNullOrEmpty(m_tagNameId) && LayoutManager != null)
        {
            var data = LayoutManager.GetFamilyLayoutData(m_tagNameId);
            if (data != null)
            {
                fontSize = data.FontData.FontSize;
            }
            else
            {
                // A tag with no layout data falls back to the size captured in Awake or by the tag
                // setter.
                fontSize = m_originalFontSize;
            }
        }
    }

    override protected void OnProcessTextFinished(bool _textFits)
    {
        base.OnProcessTextFinished(_textFits);

        if (m_checkIfTextFits)
        {
            // Cleared before the abbreviation is assigned so the abbreviated text is not checked
            // again.
            m_checkIfTextFits = false;
            if (!_textFits)
            {
                text = LocalizationHelper.AbbreviateNumbers(m_unformattedNumber);
            }
        }
    }
}
