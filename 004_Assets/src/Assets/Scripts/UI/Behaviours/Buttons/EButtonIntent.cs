/*
 * Lists button intents; Default is zero, so unassigned fields hold it.
 */
namespace Assets.Scripts.UI.Behaviours.Buttons
{
    public enum EButtonIntent
    {
        Default,
        Ok,
        Accept,
        Cancel,
        Close,
        Buy,
        Reset,
        Equip,
        Unequip,
        Claim,
        Decrypt,
        Delete
    }
}
