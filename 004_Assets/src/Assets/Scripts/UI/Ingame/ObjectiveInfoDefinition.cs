/*
 * Sprite control definition that also carries the objective type it represents.
 */
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    public class ObjectiveInfoDefinition : SpriteControlDefinition
    {
        public EObjectiveType ObjectiveType { get; set; }
    }
}
