/*
 * Tracks codex definitions that require an entitlement and unlocks them in LocalStorage once the
 * current profile holds that entitlement. Initialize caches those definitions from the game
 * database and subscribes CheckCodexEntitlements to profile updates, so it must run before any
 * lookup or check finds anything. Each newly unlocked entry raises CodexData's static flag, which
 * makes the codex screen rebuild its tabs on its next activation.
 */
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Screens.CodexScreen;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using ProfileManager = Assets.Scripts.UI.State.ProfileManager;

public class CodexManager
{
    public bool NewCodexEntryUnlocked = false;

    private List<CodexDefinition> m_entitlementEntries = new List<CodexDefinition>();

    public CodexManager()
    {
    }

    public void Initialize()
    {
        List<KeyValuePair<Database.GameID, Database.DBEntry>> l =
                                Main.Instance.GameDB.GetItems<CodexDefinition>();

        for (int i = 0; i < l.Count; ++i)
        {
            CodexDefinition def = (CodexDefinition)l[i].Value;
            if (def.ReqEntitlementID != Database.GameID.Invalid)
            {
                m_entitlementEntries.Add(def);
            }
        }

        Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += CheckCodexEntitlements;
    }

    /// <summary>
    /// Resolves the GUID string to a GameID through the database, then searches by that ID's Guid
    /// value.
    /// </summary>
    public CodexDefinition GetCodexDefinitionByEntitlementGuid(string _entitlementGuid)
    {
        Database.GameID gid = Main.Instance.GameDB.FindGameIdFromGuid(_entitlementGuid);

        return GetCodexDefinitionByEntitlementGuid(gid.Guid);
    }

    /// <summary>
    /// Linear search of the cached list; returns the first definition whose required entitlement
    /// matches, or null if none does.
    /// </summary>
    public CodexDefinition GetCodexDefinitionByEntitlementGuid(int _entitlementGuidHash)
    {
        for (int i = 0; i < m_entitlementEntries.Count; ++i)
        {
            CodexDefinition codex = m_entitlementEntries[i];
            if (codex.ReqEntitlementID.Guid == _entitlementGuidHash)
            {
                return codex;
            }
        }

        return null;
    }

    public void CheckCodexEntitlements(object _obj)
    {
        ProfileManager.EntitlementManager entitlementManager = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager;

        for (int i = 0; i < m_entitlementEntries.Count; ++i)
        {
            CodexDefinition codex = m_entitlementEntries[i];

            // The LocalStorage check keeps entries that are already unlocked from raising the flag
            // again on every profile update.
            if (entitlementManager.HasEntitlement(codex.ReqEntitlementID.Guid)
                && !LocalStorage.Instance.CodexEntryIsUnlocked(codex.GameID))
            {
                LocalStorage.Instance.CodexUnlockEntry(codex.GameID);
                CodexData.NewCodexEntryUnlocked = true;
            }
        }
    }
}
