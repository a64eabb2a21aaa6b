/*
 * Holds the client's global UI state. A singleton StateManager creates each state manager the
 * first time its property is read and returns that same instance on every later read.
 * ServerTimeManager keeps a server clock running locally. Callers store the server's millisecond
 * timestamp through Time, and UtcNow and Now then extrapolate from it using elapsed local time.
 * Static helpers convert Unix-epoch seconds or milliseconds to DateTime. Reading ProfileManager
 * for the first time also initialises achievement events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Assets.Scripts.Achievements;
using Assets.Scripts.UI.Screens.NewsFeedScreen.Data;
using Assets.Scripts.UI.State.AssassinSelection;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using AcierProtocol;

namespace Assets.Scripts.UI.State
{
    /// <summary>
    /// Tracks server time as a snapshot, the server's UTC time plus the local UTC moment it
    /// arrived, so later reads add the elapsed local time instead of asking the server again.
    /// </summary>
    public sealed class ServerTimeManager
    {
        /// <summary>
        /// Unix epoch in UTC; every conversion below counts seconds or milliseconds from it.
        /// </summary>
        public static readonly DateTime UnixTimeReference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        ///  time in Ms (originally from Java)
        /// </summary>
        private Int64 m_timeJava = 0;
        private DateTime m_timeUtc;
        /// <summary>
        /// Local UtcNow at the moment Time was last set; UtcNow measures elapsed time from here.
        /// </summary>
        private DateTime m_updatedUtc;
        private TimeSpan m_offsetUtc;

        /// <summary>
        /// sets current server time in Ms (converted from Java)
        /// </summary>
        public Int64 Time
        {
            get
            {
                return m_timeJava;
            }
            // Example: value 1000 gives m_timeUtc of 00:00:01 on 1 Jan 1970. m_offsetUtc then says
            // how far the local UTC clock is ahead of the server, and is negative when it lags.
            set
            {
                m_timeJava = value;
                m_timeUtc = ToUtcTime(m_timeJava);
                m_updatedUtc = DateTime.UtcNow;
                m_offsetUtc = m_updatedUtc.Subtract(m_timeUtc);
            }
        }

        public DateTime Now
        {
            // Turns the extrapolated server UTC into local time by adding the machine's UTC
            // offset, taken as the difference between the two local clock reads.
            get { return UtcNow.Add(DateTime.Now - DateTime.UtcNow); }
        }

        public DateTime UtcNow
        {
            // Server time now equals the last server time plus the local time elapsed since it
            // arrived. Example: server 11:59:58 received at local 12:00:00 and read at 12:00:05
            // gives 12:00:03. Before Time is ever set, both fields are default, so the result has
            // the same ticks as the local UTC clock.
            get
            {
                TimeSpan offset = DateTime.UtcNow.Subtract(m_updatedUtc);
                return m_timeUtc.Add(offset);
            }
        }

        public TimeSpan Offset
        {
            get { return m_offsetUtc; }
        }

        /// <summary>
        /// Treats the argument as milliseconds since the Unix epoch, the unit Java timestamps use.
        /// </summary>
        public static DateTime ToUtcTime(Int64 _javaTimestamp)
        {
            return UnixTimeReference.AddMilliseconds(_javaTimestamp);
        }

        public static DateTime SecondsToUtcTime(Int64 _seconds)
        {
            return UnixTimeReference.AddSeconds(_seconds);
        }

        /// <summary>
        /// Takes seconds, unlike ToLocalTimeMilliseconds, and converts the UTC result with the
        /// machine's time zone.
        /// </summary>
        public static DateTime ToLocalTime(Int64 _seconds)
        {
            return SecondsToUtcTime(_seconds).ToLocalTime();
        }

        public static DateTime ToLocalTimeMilliseconds(Int64 _milliseconds)
        {
            return ToUtcTime(_milliseconds).ToLocalTime();
        }
    }

    /// <summary>
    /// Each manager is created on the first read of its property through the ?? assignment and then
    /// kept for the life of this singleton. CurrentChain is a plain field that callers set.
    /// </summary>
    public class StateManager : Singleton<StateManager>
    {
        private AchievementsManager m_achievementsManager;
        private MissionSelectionManager m_missionSelectionManager;
        private AssassinCreationSelection m_creationSelection;
        private ProfileManager.ProfileManager m_profileManager;
        private ItemNotificationManager m_itemNotificationManager;
		private ModuleNotificationManager m_moduleNotificationManager;
        private TemplateManager m_templateManager;
        private ServerTimeManager m_serverTimeManager;
        private MailManager.MailManager m_mailManager;
        private NewsFeedManager m_newsFeedManager;
        private EventManager.EventManager m_eventManager;
        private PersistentStateManager m_persistantStateManager;
        private CodexManager m_codexManager;
        private ThemesManager m_themesManager;
        public MysteryBoxChain CurrentChain;

        public AchievementsManager AchievementsManager { get { return m_achievementsManager ?? (m_achievementsManager = new AchievementsManager()); } }
        public MissionSelectionManager MissionSelectionManager { get { return m_missionSelectionManager ?? (m_missionSelectionManager = new MissionSelectionManager()); } }
        public AssassinCreationSelection AssassinCreationSelection { get { return m_creationSelection ?? (m_creationSelection = new AssassinCreationSelection()); } }

        /// <summary>
        /// Checks the field directly, so callers can test for a profile without triggering the side
        /// effects of the ProfileManager getter.
        /// </summary>
        public bool IsProfileManagerInitialized
        {
            get { return m_profileManager != null; }
        }

        public ProfileManager.ProfileManager ProfileManager
        {
            get
            {
                // [gameplay] always initialize with profile manager
                if (m_profileManager == null)
                {
                    m_profileManager = new ProfileManager.ProfileManager();
                    // Creating the profile manager also hooks achievement events, which creates
                    // AchievementsManager if needed. This runs only once, on the first read.
                    AchievementsManager.InitEvents();
                }

                return m_profileManager;
            }
        }

        public ItemNotificationManager ItemNotificationManager
        {
            get { return m_itemNotificationManager ?? (m_itemNotificationManager = new ItemNotificationManager()); }
        }
        
		public ModuleNotificationManager ModuleNotificationManager
		{ 
			get { return m_moduleNotificationManager ?? (m_moduleNotificationManager = new ModuleNotificationManager()); } 
		}
		
        public TemplateManager TemplateManager { get { return m_templateManager ?? (m_templateManager = new TemplateManager()); } }
        public ServerTimeManager ServerTimeManager { get { return m_serverTimeManager ?? (m_serverTimeManager = new ServerTimeManager()); } }
        public MailManager.MailManager MailManager { get { return m_mailManager ?? (m_mailManager = new MailManager.MailManager()); } }
        public NewsFeedManager NewsFeedManager { get { return m_newsFeedManager ?? (m_newsFeedManager = new NewsFeedManager()); } }
        public EventManager.EventManager EventManager { get { return m_eventManager ?? (m_eventManager = new EventManager.EventManager()); } }
        public PersistentStateManager PersistentStateManager { get { return m_persistantStateManager ?? (m_persistantStateManager = new PersistentStateManager()); } }
        public CodexManager CodexManager { get { return m_codexManager ?? (m_codexManager = new CodexManager()); } }
		public ThemesManager ThemesManager { get { return m_themesManager ?? (m_themesManager = new ThemesManager()); } }

    }
}
