/*
 * Combines several news evaluators into one flag that is true while any child is true. Add
 * initialises each child and subscribes to its value changes. Update forwards to every child, and
 * Destroy unsubscribes and destroys each child before clearing the list.
 */
using System.Collections.Generic;

namespace Assets.Scripts.UI.Notifications {
  public class UIAggregatedNewsEvaluator : UINewsEvaluatorBase {
    public override ENewsType Type { get { return ENewsType.Invalid; } }
    /// <summary>
    /// Takes the icon of the first true child in insertion order, falling back to the base icon
    /// when none is true.
    /// </summary>
    public override string DisplayIcon {
      get {
        for(int i=0;i<m_evaluatorList.Count;++i) {
          UINewsEvaluatorBase evaluator = m_evaluatorList[i];
          if (evaluator.Value) {
            return evaluator.DisplayIcon;
          }
        } 
        return base.DisplayIcon;
      }
    }
    private readonly List<UINewsEvaluatorBase> m_evaluatorList = new List<UINewsEvaluatorBase>(8);

    public override void Destroy() {
      base.Destroy();
      for (int i = 0; i < m_evaluatorList.Count; ++i) {
        UINewsEvaluatorBase evaluator = m_evaluatorList[i];
        evaluator.OnValueChanged -= HandleValueChanged;
        evaluator.Destroy();
      }
      m_evaluatorList.Clear();
    }

    public override void Update() {
      for (int i = 0; i < m_evaluatorList.Count; ++i) {
        m_evaluatorList[i].Update();
      }
    }

    public void Add(UINewsEvaluatorBase _evaluator) {
      _evaluator.Init();
      _evaluator.OnValueChanged += HandleValueChanged;
      m_evaluatorList.Add(_evaluator);
    }

    /// <summary>
    /// The changed value passed in is ignored. All children are OR-ed again, so one child turning
    /// false doesn't clear the flag while another is still true.
    /// </summary>
    private void HandleValueChanged(bool _value) {
      bool resolvedValue = false;
      for (int i = 0; i < m_evaluatorList.Count; ++i) {
        resolvedValue |= m_evaluatorList[i].Value;
      }
      Value = resolvedValue;
    }
  }
}
