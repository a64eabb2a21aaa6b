/*
 * An interactable object of type Codex that carries a CodexEntry component created in its
 * constructor.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using AcierProtocol;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Codex : InteractableObject,
        ICodexEntryCarrier
    {
        public Codex()
        {
            CodexEntry = AddComponent<CodexEntry>();
        }

        #region overrides

        #region Entity

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.Codex;
            }
        }

        #endregion

        #endregion

        public CodexEntry CodexEntry
        {
            get;
            private set;
        }
    }
}
