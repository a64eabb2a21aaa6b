namespace SolraDor.Messenger
{
    /// <summary>
    /// Anything the Messenger broadcasts; listeners are keyed by the message's type.
    /// </summary>
    public interface IMessage
    {
    }
}
