/*
 * Base for providers that queue typed requests and process them in a coroutine. UpdateCoroutine
 * marks the provider Running, steps the subclass's UpdateAsync once per end of frame until it
 * finishes, then clears Running so a manager can start it again for later requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;

namespace FensaZa.Communication
{
    public abstract class IProvider : MonoBehaviour
    {
        public bool Running
        {
            get;
            private set;
        }
        /// <summary>
        /// Shared with subclass handlers; stays null while the current request is still running.
        /// </summary>
        protected QueryResult Result { get; set; }

        protected BBDictionary<Type, Request> m_requests = new BBDictionary<Type, Request>();

        public bool HasRequestOfType<T>()
        {
            return m_requests.ContainsKey(typeof(T));
        }


        public abstract bool Accepts(Type _type);
        public abstract bool BeginRead<T>(Request _request) where T : Message;

        public abstract void Initialize();


        public virtual void OnDestroy()
        {
            Running = false;
        }

        public IEnumerator UpdateCoroutine()
        {
            Running = true;
            //General Update
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            if (Running)
            {

                IEnumerator ite = UpdateAsync();

                // Values yielded by UpdateAsync are ignored; every step waits for the end of the
                // frame instead.
                while (ite.MoveNext())
                {
                    yield return wait;
                }

                Running = false;
            }
        }

        protected const float TimeBetweenUpdates = 0.1f;
        protected abstract IEnumerator UpdateAsync();
    }
}
