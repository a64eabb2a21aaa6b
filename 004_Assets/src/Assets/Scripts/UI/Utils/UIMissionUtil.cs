using Assets.Scripts.UI.Types;
using AcierProtocol;
using Database;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Picks mission and objective icons and their frames, with an elite variant of the frame.
    /// </summary>
    class UIMissionUtil
    {
        /// <summary>
        /// updates the icons of the given sprites regarding the given mission type.
        /// </summary>
        /// <param name="_icon"> sprite to be displayed as icon </param>
        /// <param name="_background"> assets behind the icon </param>
        /// <param name="_missionKind"></param>
        /// <param name="_isElite"></param>
        public static void UpdateMissionIconByMissionObjectiveType(UISprite _icon, EMissionKind _missionKind, bool _isElite, UISprite _background = null)
        {
            // The background changes only when the icon is non-null and the mission kind has a
            // description; otherwise neither sprite is touched.
            MissionKindDescription missionKindDesc;
            if (_icon != null && Singleton<UIDataMapper>.Instance.MissionKindDescriptions.TryGetValue((int)_missionKind, out missionKindDesc))
            {
                _icon.spriteName = missionKindDesc.IconPath;

                if (_background != null)
                {
                    _background.spriteName = _isElite ? "aUI_fra_Elite_Token" : "aUI_fra_missionType";
                }
            }
        }

        /// <summary>
        /// updates the icons of the given sprites regarding the given mission objective type.
        /// </summary>
        /// <param name="_icon"> sprite to be displayed as icon </param>
        /// <param name="_background"> assets behind the icon </param>
        /// <param name="_objectiveType"></param>
        /// <param name="_isElite"></param>
        public static bool UpdateMissionIconByMissionObjectiveType(UISprite _icon, EObjectiveType _objectiveType, bool _isElite, UISprite _background = null)
        {
            // Returns true if the icon or the normal background was set. Setting the elite
            // background alone leaves the result false.
            bool bStatus = false;

            ObjectiveDescription objectiveDesc;

            if (_icon != null && Singleton<UIDataMapper>.Instance.ObjectiveDescriptions.TryGetValue((int)_objectiveType, out objectiveDesc))
            {
                _icon.spriteName = objectiveDesc.IconPath;
                bStatus = true;
            }

            // The background is updated even when the icon is null or the objective has no
            // description.
            if (_background != null)
            {
                if (!_isElite)
                {
                    ObjectiveDescription objectiveDescBis;
                    if (Singleton<UIDataMapper>.Instance.ObjectiveDescriptions.TryGetValue
                            ((int)_objectiveType, out objectiveDescBis))
                    {
                        _background.spriteName = objectiveDescBis.IconBackgroundPath;
                        bStatus = true;
                    }
                }
                else
                {
                    _background.spriteName = "aUI_fra_Elite_Token";
                }
            }

            return bStatus;
        }
    }
}
