using System;
using System.Collections.Generic;
using Assets.Scripts.UI.LoadoutScreen;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours.Misc
{
	/// <summary>
	/// A list of mission goals (challenges or modifiers), one checkbox entry per goal, laid out by
	/// a table. The callback runs once the table has been laid out.
	/// </summary>
	public class UIObjectiveBehaviour : MonoBehaviour
	{
		[SerializeField]
		private UITable m_table;

		[SerializeField]
		private UICheckboxBehaviour m_entryTemplate;

		private readonly List<UICheckboxBehaviour> m_challengeEntries = new List<UICheckboxBehaviour>();

		public List<UICheckboxBehaviour> ChallengeEntries
		{
			get { return m_challengeEntries; }
		}

		public void SetActive(bool _active)
		{
			gameObject.SetActive(_active);
		}

		/// <summary>
		/// Modifiers show a dot; on a result, goals show as done unless _forcedState says otherwise.
		/// </summary>
		public void SetData(UIMissionGoals.GoalData[] _goals, Action _onLayoutDone, bool _showHidden = false, bool _isModifier = false, bool _isResult = false, UICheckboxBehaviour.ECheckedState? _forcedState = null)
		{
			int count = 0;
			foreach (UIMissionGoals.GoalData goal in _goals)
			{
				if (goal.Hidden && !_showHidden)
				{
					continue;
				}
				if (count == m_challengeEntries.Count)
				{
					m_challengeEntries.Add(NGUITools.AddChild(m_table.gameObject, m_entryTemplate.gameObject).GetComponent<UICheckboxBehaviour>());
				}
				UICheckboxBehaviour.ECheckedState state = _isModifier ? UICheckboxBehaviour.ECheckedState.Dot : (_isResult ? UICheckboxBehaviour.ECheckedState.Success : UICheckboxBehaviour.ECheckedState.None);
				m_challengeEntries[count].SetData(goal.Name, _forcedState ?? state);
				m_challengeEntries[count].gameObject.SetActive(true);
				count++;
			}
			for (int i = count; i < m_challengeEntries.Count; i++)
			{
				m_challengeEntries[i].gameObject.SetActive(false);
			}
			m_table.Reposition();
			if (_onLayoutDone != null)
			{
				_onLayoutDone();
			}
		}
	}
}
