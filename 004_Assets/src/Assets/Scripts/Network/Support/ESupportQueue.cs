/*
 * Lists support queues; members take implicit values counting up from zero.
 */
namespace Assets.Scripts.Network.Support
{
    public enum ESupportQueue
    {
	    Account,
		Bug,
		Question,
		Payment,
		Report,
		Other,
        Refound
    }
}
