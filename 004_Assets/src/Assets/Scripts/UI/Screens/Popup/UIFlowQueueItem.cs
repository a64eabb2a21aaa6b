/*
 * Parameterless void delegate type, so any matching method or lambda can be held as one item.
 */
using SolraDor.Messenger;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Screens.Popup
{
    public delegate void UIFlowQueueItem();
}
