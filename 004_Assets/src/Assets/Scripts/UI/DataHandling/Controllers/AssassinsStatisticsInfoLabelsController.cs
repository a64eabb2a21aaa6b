/*
 * Holds an inspector-assigned list of StatisticsInfoLabel rows. Each row's Set writes a name and a
 * colored value into its labels.
 */
namespace Assets.Scripts.UI.DataHandling.Controllers
{
    #region using

    using System.Collections.Generic;
    using Assets.Scripts.UI.DataHandling.Bridges;
    using UnityEngine;

    #endregion

    public class AssassinsStatisticsInfoLabelsController : MonoBehaviour
    {
        public List<StatisticsInfoLabel> InfoLabels;

        private void Awake()
        {
        }

        private void Update()
        {
        }
    }
}
