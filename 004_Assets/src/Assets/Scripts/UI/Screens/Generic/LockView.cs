/*
 * Shows or hides a lock overlay and sets its label from either a localization key or literal text.
 */
using UnityEngine;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Screens.Generic
{

	  public class LockView : MonoBehaviour
   {
      [SerializeField]
      private UIExtendedLabel m_lockLabel = null;

      [SerializeField]
      private GameObject m_lockDisplay = null;

      private void Awake()
      {
		  
      }

	  public bool Visible
	  {
		  get
		  {
			  return m_lockDisplay.activeSelf;
		  }
		  set
		  {
			  m_lockDisplay.SetActive(value);
		  }
	  }

	  public void SetLabel(StringId _id)
	  {
		  m_lockLabel.LocalizationKey = _id;
	  }

	  public void SetLabel(string _text)
	  {
		  // Localized text is switched off first, so the label shows the given string.
		  m_lockLabel.UseLocalizedText = false;
		  m_lockLabel.text = _text;
	  }

   }
}
