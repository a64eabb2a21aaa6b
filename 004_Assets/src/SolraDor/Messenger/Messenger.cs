/*
 * Provides a singleton publish/subscribe hub keyed by message type. AddListener wraps each typed
 * handler in an untyped delegate. The wrapper is combined into a per-type multicast chain and also
 * remembered against the original handler, which lets RemoveListener find it again. Broadcast
 * invokes only the chain for the message's exact runtime type. A persistent MessengerManager
 * object is created alongside the singleton in play mode; it clears every listener when disabled.
 * GetTree uses reflection to build a tree of message types with listener counts.
 */
using System;
using System.Collections.Generic;
using SolraDor.Common.Tree;
using UnityEngine;


namespace SolraDor.Messenger
{
    public sealed class Messenger
    {

        public static LogLevel LogLevel  {get;set;}

        /// <summary>
        /// mEventTable holds one combined wrapper delegate per message type. mEventLookup maps each
        /// caller's typed handler to its wrapper so the wrapper can later be subtracted.
        /// </summary>
        private Dictionary<Type, EventCallback> mEventTable = new Dictionary<Type, EventCallback>(1024);
        private Dictionary<Delegate, EventCallback> mEventLookup = new Dictionary<Delegate, EventCallback>(1024);

        private static Messenger sInstance = null;

        /// <summary>
        /// The untyped form lets handlers for different T share one table.
        /// </summary>
        private delegate void        EventCallback( IMessage _message ) ;
        public  delegate void        EventCallback<T>( T _message ) where T : IMessage ;

        /// <summary>
        /// Singleton accessor.
        /// </summary>
        public static Messenger Instance
        {
            get
            {
                if ( sInstance == null )
                {
                    // Created on first access; in play mode this also spawns the manager object.
                    sInstance = new Messenger() ;
                }
                return sInstance ;
            }
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private Messenger()
        {
            // Once the manager has been destroyed, any later construction skips creating a new
            // manager object.
            if( Application.isPlaying && (MessengerManager.IsDestroyed == false) )
            {
                GameObject messengerManager = new GameObject( "MessengerManager" ) ;
                messengerManager.AddComponent<MessengerManager>();
            }

            // LogLevel is static, so each construction resets it to Errors.
            LogLevel = LogLevel.Errors;
        }

        /// <summary>
        /// Clean a Messenger.
        /// </summary>
        public void Clean()
        {
            // All listeners are dropped, so subscribers must register again.
            mEventTable.Clear();
            mEventLookup.Clear();
        }

        public Node<MessageInformation> GetTree()
        {
            return GetSubTree(typeof(Message)) ;
        }

        /// <summary>
        /// Add a listener.
        /// </summary>
        /// <param name="_handler">Handler of the listener.</param>
        public void AddListener<T>( EventCallback<T> _handler ) where T : IMessage
        {
            // Delegates compare by target and method, so registering the same method on the same
            // object twice is ignored.
            if( mEventLookup.ContainsKey(_handler) == true )
            {
                return ;
            }

            // The wrapper casts the message back to T before calling the typed handler.
            EventCallback actionHandler = new EventCallback(  (_event) => _handler( (T) _event )  ) ;
            mEventLookup[_handler] = actionHandler;

            Type eventType = typeof( T ) ;
            EventCallback callback ;
            if ( mEventTable.TryGetValue( eventType , out callback ) == true )
            {
                // Combine appends, so handlers run in the order they registered.
                mEventTable[eventType] = callback = (EventCallback)Delegate.Combine( callback , actionHandler );
            }
            else
            {
                mEventTable[eventType] = actionHandler ;
            }
        }

        /// <summary>
        /// Remove a listener.
        /// </summary>
        /// <param name="_handler">The handler to remove.</param>
        public void RemoveListener<T>( EventCallback<T> _handler ) where T : IMessage
        {
            Type eventType = typeof( T ) ;

            EventCallback actionHandler  = null;
            // A handler that was never added, or was already removed, is ignored.
            if( mEventLookup.TryGetValue(_handler, out actionHandler) == false )
            {
                return;
            }

            EventCallback callback ;
            if ( mEventTable.TryGetValue( eventType, out callback ) == true )
            {
                // Subtraction returns null once the last wrapper is gone. The type entry is then
                // removed, so Broadcast finds nothing and GetNumberOfListeners returns 0.
                callback -= actionHandler ;

                if ( callback == null )
                {
                    mEventTable.Remove( eventType ) ;
                }
                else
                {
                    mEventTable[eventType] = callback;
                }
            }

            mEventLookup.Remove(_handler);

        }

        public void Broadcast(IMessage _message, SendMode _mode = SendMode.NoListenerRequired )
        {
            EventCallback callback;
            // Lookup uses the exact runtime type, so listeners registered for a base type are not
            // invoked.
            Type messageType = _message.GetType() ;

            if (mEventTable.TryGetValue(messageType, out callback) == true)
            {
                callback(_message);
            }
        }

        private void Log(string _msg)
        {
            if (LogLevel < LogLevel.Verbose)
            {
                return;
            }
        }

        public int GetNumberOfListeners( Type _type )
        {
            EventCallback callback;
            if ( mEventTable.TryGetValue(_type , out callback ) == true )
            {
                Delegate d = callback as Delegate;
                if ( d != null )
                {
                    // Each entry in the invocation list is one registered wrapper.
                    return d.GetInvocationList().Length ;
                }
            }
            return 0;
        }

        private Node<MessageInformation> GetSubTree( Type _root )
        {
            List<Node<MessageInformation>> messageInfoList = new List<Node<MessageInformation>>(32) ; 

            // Only types in _root's own assembly are scanned.
            Type[] assemblyTypes = _root.Assembly.GetTypes() ;
            for( int n = 0 ; n < assemblyTypes.Length ; n++ )
            {
                Type type = assemblyTypes[n] ;
                if( type.IsSubclassOf(_root) )
                {
                    messageInfoList.Add( GetSubTree(type) );
                }
            }

            // The listener count covers only _root itself, not its subclasses.
            MessageInformation rootInfo = new MessageInformation( _root , GetNumberOfListeners(_root) ) ;
            Node<MessageInformation> tree = new Node<MessageInformation>( rootInfo , null ) ;
            tree.AddChildren(messageInfoList);
            tree.EnumerationOrder = eEumerationOrder.eBreadthFirst ;
            return tree ;
        }


    }

}

/// <summary>
/// Persists across scene loads and clears the Messenger's tables whenever it is disabled.
/// </summary>
internal sealed class MessengerManager : MonoBehaviour
{
    public static bool IsDestroyed
    {
        get; private set;
    }


    #region UnityCallback functions


    private void Awake()
    {
        DontDestroyOnLoad( this ) ;
    }

    public void OnDisable()
    {
        // Calling Instance here creates a new Messenger if none exists yet.
        SolraDor.Messenger.Messenger.Instance.Clean() ;
    }

    private void OnDestroy()
    {
        // The flag is static and stays true, which stops later Messenger constructions from
        // spawning another manager.
        IsDestroyed = true ;
    }


    #endregion

}
