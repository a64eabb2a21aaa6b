/*
 * Shows one objective modifier entry: its text, plus a failure marker when the mission failed. It
 * remembers which objective last supplied data, and activates itself on every update until Hide
 * deactivates it.
 */
namespace Assets.Scripts.UI.Ingame.Implementation
{
  using UnityEngine;

  public class UIObjectiveModifier : MonoBehaviour
  {
    public UISprite FailedMarker;
    public UIExtendedLabel ModifierText;

    public long LastDataFromObjectiveId { get; private set; }

    public bool IsActive
    {
      get
      {
        return gameObject.activeSelf;
      }
    }

    public bool UpdateData( string _text, long _objectiveId, bool _missionFailed )
    {
      // True for a new objective id or any failed update, e.g. ids 5 then 5 give false, 5 then 7
      // give true.
      var dataCameFromAnotherObjective = LastDataFromObjectiveId != _objectiveId || _missionFailed;

      this.ModifierText.text = _text;
      this.FailedMarker.gameObject.SetActive( _missionFailed );
      LastDataFromObjectiveId = _objectiveId;

      this.gameObject.SetActive( true );

      return dataCameFromAnotherObjective;
    }

    public virtual void Hide()
    {
      this.gameObject.SetActive( false );
    }

    private void Awake()
    {
    }
  }
}
