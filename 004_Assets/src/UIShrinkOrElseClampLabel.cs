/*
 * Switches a label to dynamic scaling and keeps its maximum box size equal to its current width
 * and height, updated whenever the label reports a change.
 */
using UnityEngine;

public class UIShrinkOrElseClampLabel : MonoBehaviour
{
  [SerializeField]
  private UIExtendedLabel label;

  private void Start()
  {
    label.overflowMethod = UILabel.Overflow.DynamicScale;
    OnDimentionChange();
    label.onChange += this.OnDimentionChange;
  }

  private void OnDimentionChange()
  {
    label.MaxBoxHeight = label.height;
    label.MaxBoxWidth = label.width;
  }

  private void OnDestroy()
  {
    label.onChange -= this.OnDimentionChange;
  }
}
