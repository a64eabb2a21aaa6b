namespace LORNEREX.Mobile.Net {
    using LORNEREX.Mobile.Net.Collections;

    using System;

    using UnityEngine;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public sealed class UnityInvoke : MonoBehaviour{

		private static readonly SynchronizeInvokeDispatcher mApplicationDispatcher = new SynchronizeInvokeDispatcher(takeOwnership : false);

        private static readonly AsyncCallbackDispatcher mApplicationCallbackDispatcher = new AsyncCallbackDispatcher();

        public static IExtendedSynchronizeInvoke Application {
            get {
                return mApplicationDispatcher;
            }
        }

        public static AsyncCallbackDispatcher ApplicationCallbackDispatcher {
            get {
                return mApplicationCallbackDispatcher;
            }
        }

		private void Awake() {
			mApplicationDispatcher.TakeOwnership();
		}

		private void Update() {
			mApplicationDispatcher.Dispatch();
			mApplicationCallbackDispatcher.Dispatch();
		}
	}
}
