/*
 * Base request carrying the Params a provider reads to decide what to load.
 */
namespace FensaZa.Communication
{
    public abstract class Request
    {
        public delegate void RequestCallback(RequestResult _result);
        protected Params m_param;

        protected Request(Params _param)
        {
            m_param = _param;
        }

        public Params Param
        {
            get { return m_param; }
        }
    }
}
