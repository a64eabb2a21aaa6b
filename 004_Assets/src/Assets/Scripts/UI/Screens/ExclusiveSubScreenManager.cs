/*
 * Keeps at most one sub-screen of an ordered list visible, choosing forward or reverse transitions
 * by comparing the requested index with the current one.
 */
using System.Collections.Generic;

namespace Assets.Scripts.UI.Screens {
    public class ExclusiveSubScreenManager {
        readonly List<SubScreen> m_subScreens = new List<SubScreen>();
        int m_currentIndex = -1;

        public void Set(List<SubScreen> _list) {
            m_currentIndex = -1;
            for(int i = 0; i < _list.Count; ++i) {
                m_subScreens.Add(_list[i]);
                _list[i].gameObject.SetActive(false);
            }
        }

        public void Show(int _index) {
            if(_index >= 0 && _index < m_subScreens.Count && _index != m_currentIndex) {
                // Going to a higher index plays forward, e.g. 1 to 3 hides 1 and shows 3, and from
                // -1 (nothing shown) every index takes this path; going lower, e.g. 3 to 1, plays
                // the reverse animations on both instead.
                if(m_currentIndex < _index) {
                    if(m_currentIndex >= 0 && m_currentIndex < m_subScreens.Count) {
                        m_subScreens[m_currentIndex].Hide();
                    }

                    m_subScreens[_index].Show();
                } else {
                    m_subScreens[m_currentIndex].ReverseShow();
                    m_subScreens[_index].ReverseHide();
                }

                m_currentIndex = _index;
            }
        }

        public void TweenCamera(int _index) {
            if(_index >= 0 && _index < m_subScreens.Count) {
                m_subScreens[_index].TweenCamera();
            }
        }

        public void InstantCamera(int _index) {
            if(_index >= 0 && _index < m_subScreens.Count) {
                m_subScreens[_index].InstantCamera();
            }
        }
    }
}
