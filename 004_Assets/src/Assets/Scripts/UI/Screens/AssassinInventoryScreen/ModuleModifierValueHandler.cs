/*
 * Fills one modifier row: the name label gets the given name, and the value label gets a white
 * NGUI color code, then a localized plus prefix, then the unit description at index 6 with its
 * "value" placeholder set to the number.
 */
using AcierProtocol;
using Assets.Scripts.UI.Utils;

namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
  public class ModuleModifierValueHandler : UnityEngine.MonoBehaviour
  {
    [UnityEngine.SerializeField]
    private global::UIExtendedLabel m_nameLabel;
    [UnityEngine.SerializeField]
    private global::UIExtendedLabel m_valueLabel;

    /// <summary>
    /// Reads and sets this object's own active flag, which shows or hides the whole row.
    /// </summary>
    public bool Enable
    {
      get
      {
        return this.gameObject.activeSelf;
      }
      set
      {
        this.gameObject.SetActive(value);
      }
    }

    public void Init(string _name, int _value)
    {
      this.m_nameLabel.text = _name;
      string text = Localization.LocalizationManager.Instance.Get(Localization.StringId.MODIFIER_PLUS, null) + Localization.LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.UnitDescriptions[6].NameId, new Localization.StringMapper()
      {
        {
          "value",
          _value
        }
      });
      UnityEngine.Color white = UnityEngine.Color.white;
      this.m_valueLabel.text = string.Format("{0}{1}", white.ToNGUIColorString(), text);
    }
  }
}
