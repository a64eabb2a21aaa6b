/*
 * Generic callback type that receives one logic UI event of type T.
 */
namespace Assets.Scripts.Mission.UI
{
    public delegate void LogicEventHandler<T>(T _event) where T : ILogicUiEvent;
}
