/*
 * Abstract serializable base implementing IMessage, from which the event classes derive.
 */
using System;

namespace SolraDor.Messenger
{
    [Serializable]
    public abstract class Message : IMessage
    {
        protected Message()
        {
        }
    }
}
