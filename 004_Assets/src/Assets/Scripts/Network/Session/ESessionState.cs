namespace Assets.Scripts.Network.Session
{
    /// <summary>
    /// Lifecycle states of a network session. Only SessionStateOpen lets messages be exchanged. The
    /// enum values are implicit, so reordering members changes their numbers.
    /// </summary>
    public enum ESessionState
    {
        /// <summary>Session was just created, connection might not be established.</summary>
        SessionStateCreated,        

        /// <summary>Session was just created and a token was loaded from the file system.</summary>
        SesssionStateCreatedTokenLoaded,
       
        /// <summary>Session tries to open.</summary>
        SessionStateOpening,  

        /// <summary>Session tries to open, login failed and retries in a proposed time.
        /// No connection handshake ,connection might have failed.</summary>
        SessionStateClosedLoginFailed,   
        
        /// <summary>Session ready for message exchange.</summary>
        SessionStateOpen,           

        /// <summary>Session cannot handle messages.</summary>
        SessionStateClosed,

        /// <summary>Session password changed.</summary>
        SessionLcf
    }
}
