/*
 * Holds the icon texture for one slot of the skill wheel preview.
 */
using UnityEngine;
    public class SkillWheelPreviewModel : MonoBehaviour
    {
        public UITexture SkillIcon;


  }
