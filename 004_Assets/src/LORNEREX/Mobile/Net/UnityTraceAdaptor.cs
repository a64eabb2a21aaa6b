/*
 * Routes System.Diagnostics trace output into Unity. Awake creates up to two listeners according
 * to the serialized flags: a file listener and a TraceListenerAdapter. Register adds each one both
 * to this object's list and to the global Trace.Listeners. Each frame, Update hands
 * ProcessTraceMessage to the adapter's ProcessMessages, which maps the event type to a Unity log
 * level. OnDestroy removes every listener it registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// Trace adaptor for standard and mobile platforms
    /// </summary>
    public sealed class UnityTraceAdaptor : MonoBehaviour
    {
        private TraceListenerAdapter mConsoleAdapter = null;
        private List<TraceListener> mTraceListeners = new List<TraceListener>();
        [SerializeField] private bool m_TraceToFile = true;
        [SerializeField] private bool m_TraceToConsole = true;

        private void Register(TraceListener traceListener)
        {
            // Register rejects a null listener before it could reach the global Trace.Listeners
            // collection.
            if (ReferenceEquals(traceListener, null))
                throw new ArgumentNullException();

            this.mTraceListeners.Add(traceListener);
            Trace.Listeners.Add(traceListener);
        }

        private void Awake()
        {
            this.mTraceListeners = new List<TraceListener>();

            if (this.m_TraceToFile)
            {
                // ToFileTimeUtc counts 100-nanosecond ticks since 1601, so each run writes a new,
                // numerically named .trace file in the temporary cache folder.
                string slog = Path.Combine(Application.temporaryCachePath, DateTime.UtcNow.ToFileTimeUtc() + ".trace");
                var foutput = new TextWriterTraceListener(slog);
                this.Register(foutput);
                Debug.Log("Trace log file at " + slog);
            }

            if (this.m_TraceToConsole)
            {
                this.mConsoleAdapter = new TraceListenerAdapter();
                this.Register(this.mConsoleAdapter);
            }
        }

        private void OnDestroy()
        {
            // Runs one last Update so messages the console adapter still holds reach the Unity log
            // before the adapter is dropped.
            this.Update();
            this.mConsoleAdapter = null;

            for (int i = 0; i < this.mTraceListeners.Count; i++)
                using (var trace = this.mTraceListeners[i])
                {
                    Trace.Listeners.Remove(trace);
                }

            this.mTraceListeners.Clear();
        }

        private void Update()
        {
            if (!ReferenceEquals(this.mConsoleAdapter, null))
                this.mConsoleAdapter.ProcessMessages(this.ProcessTraceMessage);
        }

        private void ProcessTraceMessage(TraceEventType eventType, string message)
        {
            switch (eventType)
            {
                // Error and Critical go to LogError and Warning goes to LogWarning; every other
                // event type goes to Log.
                case TraceEventType.Error:
                case TraceEventType.Critical:
                    Debug.LogError(message);
                    break;
                case TraceEventType.Warning:
                    Debug.LogWarning(message);
                    break;
                default:
                    Debug.Log(message);
                    break;
            }
        }
    }
}
