/*
 * Keeps the signed-in player's UserProfile in memory and routes its server requests through one
 * retrying coroutine path. Each request method wraps a NetworkDataStore call in a lambda and
 * passes it to GenericDataStoreCall. That starts FetchGenericResponse on Main.Instance, which
 * waits for completion, runs an optional handler, merges any userProfile the response carries
 * through SetUserProfile and Merge, and retries failures with growing delays. Merge adopts the
 * first profile whole; later profiles copy flat properties and replace only the nested parts that
 * are present, and each part fires its own change event. After every merge a UnityTimer is rearmed
 * to the soonest module expiry or quest deadline, and its tick requests the full profile again.
 * SetDataStore has to run before any request, because every lambda dereferences DataStore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using AcierProtocol;

using Assets.Scripts.UI.Mail;
using Assets.Scripts.UI.State.MailManager;

using ProtoBuf;

using LORNEREX.Mobile.Net;

using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Interfaces;

using Assets.Scripts.Database;

using SharedBaseLib.Core;

using Object = UnityEngine.Object;
using Resource = AcierProtocol.Resource;
using Resources = AcierProtocol.Resources;
using Random = UnityEngine.Random;
using Assets.Scripts.UI.Types;

using SolraDor.Utils;
using Assets.Scripts.Engine;

namespace Assets.Scripts.UI.State.ProfileManager
{
	public sealed class ProfileManager : IInAppPurchaseManagerDataStore, IProfileManagerDataStore, IValidated
	{
		/// <summary>
		/// Produces one server request. FetchGenericResponse invokes it again on each attempt, so
		/// every retry sends a fresh request built from the captured arguments.
		/// </summary>
		private delegate IAsyncDataResult<T> DelegateAsyncResult< T >() where T : IExtensible;

		/// <summary>
		/// Arguments are new elements, old elements, new maxSize and old maxSize. When the first
		/// profile is adopted, the old elements are null and the old maxSize is 0.
		/// </summary>
		public event Action<InventoryElement[], InventoryElement[], int, int> OnInventoryUpdate;

		/// <summary>
		/// Arguments are the old and new level. Merge raises it at most once per merge, only when a
		/// profile is already held and the incoming level is higher.
		/// </summary>
		public event Action<int, int> OnLevelUp;

		private const string CachedStaticsKey = "Statics";
		private const string CachedStaticsVersionKey = "StaticsVersion";

		/// <summary>
		/// FetchGenericResponse makes at most four attempts. If all four fail, the last error is
		/// wrapped as RetryLimitReached.
		/// </summary>
		private const int FetchResultMaxRetryCount = 4;
        // maximum number of recursion allowed for a service call, which failed
        //  e.g.  Service A will call Service B which may fail
        //        A will register itself as failed call with the error B provides and calls B
        //				if B fails and gets retried, A will register itself as recursion and will not retry
		private const int FetchResultMaxRecursionDepth = 1;
		/// <summary>
		/// Backoff wait before the next attempt is RetryRequestDelay * RetryRequestBase^attempt.
		/// The waits are 5, 8 and 12.8 seconds, and there is no wait after the fourth attempt.
		/// </summary>
		private const float RetryRequestDelay = 5f;
		private const float RetryRequestBase = 1.6f;

		/// <summary>
		/// Upper bound, in seconds, on the profile refresh interval computed by
		/// UpdateProfileTimers. Shorter module or quest deadlines lower it.
		/// </summary>
		private const int s_UpdateTimer = 600;

		/// <summary>
		/// The SimpleDelegate hooks are created in the constructor with this manager as owner and
		/// fired through TriggerAction, which skips a null hook.
		/// </summary>
		public SimpleDelegate OnAssassinChange;
		public SimpleDelegate OnAssassinDataChanged;

		public SimpleDelegate OnProfileUpdate;
		public SimpleDelegate OnProfileUserChanged;
		public SimpleDelegate OnEventProgressChanged;

		/// <summary>
		/// Invoked with the product id after a receipt validation whose vallaraTransactionId is
		/// non-empty, once the analytics calls have run.
		/// </summary>
		public System.Action<string> onDirectPurchasedVerifyed;

		/// <summary>
		/// EventDelegate lists run through EventDelegate.Execute. onForceExceptionChange fires
		/// whenever the forced-error settings change or a forced error is consumed.
		/// </summary>
		public List<EventDelegate> onForceExceptionChange = new List<EventDelegate>();
		public List<EventDelegate> onCountersUpdate = new List<EventDelegate>();
		public List<EventDelegate> onAchievementUpdate = new List<EventDelegate>();
		public List<EventDelegate> onNewModuleActivated = new List<EventDelegate>();

		/// <summary>
		/// The timer runs on Main.Instance. The constructor subscribes HandleTimerEvent, and
		/// UpdateProfileTimers stops it, sets a new Interval and restarts it after each merge.
		/// </summary>
		private readonly UnityTimer m_timer = new Assets.Scripts.UI.Utils.UnityTimer( Main.Instance );
		/// <summary>
		/// Snapshot of the nested profile parts taken in Merge just before they are replaced, and
		/// in ForceMerge before the profile is dropped.
		/// </summary>
		private readonly LastProfileData m_previousProfileData = new LastProfileData();
		/// <summary>
		/// Snapshot filled only by SaveLastProfileDateBeforeMission.
		/// </summary>
		private readonly LastProfileData m_lastProfileDataBeforeMission = new LastProfileData();
		private readonly EntitlementManager m_entitlementManager = new EntitlementManager();
		/// <summary>
		/// Single Counters instance indexed by ECounterType ordinal. MergeCounters zeroes and
		/// refills it and returns the same object on every call.
		/// </summary>
		private Counters m_cachedCounters;

		/// <summary>
		/// Stays null until the first merged profile. Valid reports whether one is held.
		/// </summary>
		private UserProfile m_profile;

		/// <summary>
		/// Public instance properties of UserProfile whose type does not implement IExtensible.
		/// Merge copies all of them from each later profile.
		/// </summary>
		private readonly List<PropertyInfo> m_flatProperties;

		public EntitlementManager EntitlementManager
		{
			get
			{
				return m_entitlementManager;
			}
		}

		/// <summary>
		/// Checks expansion by a single slot through UserProfileExtension.
		/// </summary>
		public bool CanExpandInventory
		{
			get
			{
				return UserProfileExtension.CanExpandInventory( Profile, 1 );
			}
		}

		/// <summary>
		/// UTC time of the last profile merged through SetUserProfile.
		/// </summary>
		public DateTime LastUpdate { get; private set; }

		private static readonly AcierProtocolSerializer g_serializer = new AcierProtocolSerializer();

		public UserProfile Profile
		{
			get
			{
				return m_profile;
			}
		}

		/// <summary>
		/// Holds the id of the profile held before a merge that saw a different user id. Merge
		/// compares against it to decide whether the user changed.
		/// </summary>
		public string LastProfileUserId { get; private set; }

		public LastProfileData PreviousProfileData
		{
			get
			{
				return m_previousProfileData;
			}
		}

		public LastProfileData LastProfileDataBeforeMission
		{
			get
			{
				return m_lastProfileDataBeforeMission;
			}
		}

		#region User Profile Members

		/// <summary>
		/// Invalid means not yet resolved. LastSelectedHirelingId fills it lazily on its next read.
		/// </summary>
		private UIAssasinId m_lastSelectedHireling = UIAssasinId.Invalid;

		/// <summary>
		/// Empty means no explicit choice, so CurrentAssassinId falls back to the profile's stored
		/// id or the first assassin.
		/// </summary>
		private UIAssasinId m_selectedAssasinId = string.Empty;

		/// <summary>
		/// Mirrors the timer's Enabled flag. SetUserProfile rearms the refresh timer only while
		/// this is true.
		/// </summary>
		private bool m_allowUpdates = true;

		/// <summary>
		/// Returns the hirelings of whichever assassin CurrentAssassin resolves to, so it follows
		/// the selection fallback.
		/// </summary>
		public HirelingAssassin[] Hirelings
		{
			get { return CurrentAssassin.hirelingAssassins.hirelingAssassins; }
		}

		/// <summary>
		/// The setter fires OnAssassinChange only when the id differs. Assigning the current id
		/// again does nothing.
		/// </summary>
		public UIAssasinId SelectedAssassin
		{
			get
			{
				return m_selectedAssasinId;
			}
			set
			{
				// Compares with the stored id so that repeated assignments from the UI do not
				// raise duplicate change events.
				if(m_selectedAssasinId != value) {
					m_selectedAssasinId = value;
					TriggerAction( OnAssassinChange );
				}
			}
		}

		/// <summary>
		/// Resolves the active assassin in priority order: explicit selection, then the profile's
		/// lastUserAssassionId, then the first assassin, else empty. For example, with no
		/// selection, an empty stored id and two assassins, it returns the first assassin's id.
		/// </summary>
		public UIAssasinId CurrentAssassinId
		{
			get
			{
				// An explicit selection wins even if that id no longer exists in the profile.
				// CurrentAssassin then falls back to the first assassin.
				if ( !string.IsNullOrEmpty(SelectedAssassin) )
					return SelectedAssassin;
				else if ( !string.IsNullOrEmpty( m_profile.lastUserAssassionId) )
					return m_profile.lastUserAssassionId;
				else if ( AssassinCount > 0 )
					return m_profile.assassins.assassins[ 0 ].id;
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// The getter returns the array position matching CurrentAssassinId. It returns 0 when
		/// offline, when there is no profile or array, or when nothing matches, so 0 alone does not
		/// prove a match. The setter maps an index back to an id.
		/// </summary>
		public int CurrentAssassinIndex
		{
			get
			{
				// CurrentAssassinId returns empty rather than null when nothing is found, so this
				// check only catches an explicit null selection.
				if ( CurrentAssassinId == null )
					return 0;
				if ( !Main.Instance.IsNetworkEnabled || m_profile == null || m_profile.assassins.assassins == null )
					return 0;

				for ( int assassinIndex = 0; assassinIndex < m_profile.assassins.assassins.Length; assassinIndex++ )
					if ( m_profile.assassins.assassins[ assassinIndex ].id == CurrentAssassinId )
						return assassinIndex;

				return 0;
			}
			set
			{
				if ( !Main.Instance.IsNetworkEnabled || m_profile == null || m_profile.assassins.assassins == null )
					return;
				// A negative index clears the explicit selection so that CurrentAssassinId falls
				// back. Any other value must be within the assassins array.
				if ( value < 0 )
					SelectedAssassin = null;
				else
					SelectedAssassin = m_profile.assassins.assassins[ value ].id;
			}
		}


		/// <summary>
		/// Finds the assassin whose id matches CurrentAssassinId and falls back to the first
		/// assassin when none matches. It returns null offline or when the assassins array is null
		/// or empty.
		/// </summary>
		public Assassin	CurrentAssassin
		{
			get
			{
				if ( CurrentAssassinId == null )
					return null;
				if ( Main.Instance.IsNetworkEnabled && m_profile.assassins.assassins != null )
				{
					for ( int assassinIndex = 0; assassinIndex < m_profile.assassins.assassins.Length; assassinIndex++ )
					{
						if ( m_profile.assassins.assassins[ assassinIndex ].id == CurrentAssassinId )
							return  m_profile.assassins.assassins[ assassinIndex ];
					}
					// This fallback covers a selected id that is no longer in the array, for
					// example after the assassin was deleted on the server.
					if ( m_profile.assassins.assassins.Length > 0 )
						return  m_profile.assassins.assassins[ 0 ];
				}
				return null;
			}
		}

		/// <summary>
		/// Lazily picks the current assassin's first hireling once hirelings are unlocked and
		/// caches it until the setter overwrites it. While hirelings are locked it stays Invalid
		/// and is re-evaluated on every read.
		/// </summary>
		public UIAssasinId LastSelectedHirelingId
		{
			get
			{
				if ( m_lastSelectedHireling == UIAssasinId.Invalid )
				{
					// The entitlement check decides whether a default hireling may be chosen at
					// all.
					if( EntitlementExtensions.IsHirelingUnlocked() )
						m_lastSelectedHireling = CurrentAssassin.GetFirstHireling();
					else
						m_lastSelectedHireling = UIAssasinId.Invalid;
				}

				return m_lastSelectedHireling;
			}
			set { m_lastSelectedHireling = value; }
		}

		/// <summary>
		/// Looks the cached hireling id up among the current assassin's hirelings. It returns null
		/// offline, with no assassins array, with an invalid id, or when the id is not found.
		/// </summary>
		public HirelingAssassin	LastSelectedHireling
		{
			get
			{
				if ( Main.Instance.IsNetworkEnabled && m_profile.assassins.assassins != null && LastSelectedHirelingId.Valid )
				{
					for ( int hirelingIndex = 0; hirelingIndex < CurrentAssassin.hirelingAssassins.hirelingAssassins.Length; hirelingIndex++ )
					{
						if ( CurrentAssassin.hirelingAssassins.hirelingAssassins[ hirelingIndex ].hirelingId == LastSelectedHirelingId )
							return CurrentAssassin.hirelingAssassins.hirelingAssassins[ hirelingIndex ];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Fetches the current assassin's mission list at the rank chosen in
		/// MissionSelectionManager. Each missing link (profile, assassin, assassin missions) yields
		/// null.
		/// </summary>
		public MissionCollection.RankMissions CurrrentRankMissions
		{
			get
			{
				if ( m_profile == null ) return null;
				
				var assassin = CurrentAssassin;
				if ( assassin == null ) return null;
				
				var assassinMissions = m_profile.missionCollection.GetMissionsByAssassin(assassin.id);
				if (assassinMissions == null) return null;

				// The rank comes from the mission selection state, not from the profile, so it
				// follows what the UI has selected.
				return assassinMissions.GetMissionsByAssassinAndRank( assassin.id, Singleton<StateManager>.Instance.MissionSelectionManager.ContractHeroicMissionRank);
			}
		}

		public int AssassinCount
		{
			get
			{
				return UserProfileExtension.AssassinCount( Profile );
			}
		}

		/// <summary>
		/// Setting this toggles the refresh timer and also decides whether later SetUserProfile
		/// calls recompute and restart it.
		/// </summary>
		public bool EnableUpdates
		{
			get
			{
				return m_allowUpdates;
			}
			set
			{
				m_timer.Enabled = value;
				m_allowUpdates = value;
			}
		}

		/// <summary>
		/// True when more elements are held than slots exist. For example, 42 elements in a 40-slot
		/// inventory give a free space of −2.
		/// </summary>
		public bool HasOverflowOfItemsInInventory
		{
			get
			{
				return InventoryFreeSpace < 0;
			}
		}

		public int InventoryFreeSpace
		{
			get
			{
				return InventorySize - InventoryUsage;
			}
		}

		/// <summary>
		/// A null element array counts as an empty inventory.
		/// </summary>
		public int InventoryUsage
		{
			get
			{
				return ( Profile.Inventory.elements != null ) ? Profile.Inventory.elements.Length : 0;
			}
		}

		public int InventorySize
		{
			get
			{
				return Profile.Inventory.maxSize;
			}
		}

		public int Level
		{
			get
			{
				return m_profile.level;
			}
		}

		public UIMissionToken MissionTicket
		{
			get;
			set;
		}

		public MissionToken MissionToken
		{
			get;
			set;
		}
		
		/// <summary>
		/// Reads the amount of the AssassinSlot resource and returns 0 when the profile has no such
		/// entry.
		/// </summary>
		public long FreeAssassinSlots
		{
			get
			{
				Resource freeAssassinSlotsResource = Profile.resources.resources.Find( x => x.type == EResourceType.AssassinSlot );
				if ( freeAssassinSlotsResource == null ) return 0;
				return freeAssassinSlotsResource.amount;
			}
		}

		#endregion /* User Profile Members */
		
		/// <summary>
		/// Only checks that a profile has been merged. It does not check the content.
		/// </summary>
		public bool Valid
		{
			get
			{
				return m_profile != null;
			}
		}

		/// <summary>
		/// Creates the hooks, disables forced errors and subscribes the timer. It also caches, once
		/// per manager, the UserProfile properties that Merge copies flat.
		/// </summary>
		public ProfileManager()
		{
			OnProfileUpdate			= new SimpleDelegate( this );
			OnAssassinDataChanged	= new SimpleDelegate( this );
			OnProfileUserChanged	= new SimpleDelegate( this );
			OnAssassinChange		= new SimpleDelegate( this );
			OnEventProgressChanged  = new SimpleDelegate( this );

			// Code −1 with count 0 disables error forcing. FetchGenericResponse forces an error
			// only when the code is at least 0 and the count is above 0.
			ForceErrorCode			= -1;
			ForceErrorCount			= 0;
			ForceErrorCategory		= -1;

			m_timer.OnInteval		+= HandleTimerEvent;

			// Properties whose type implements IExtensible (nested protobuf messages) are left out
			// here. Merge replaces those one by one, and only when the incoming value is non-null.
			var properties			= typeof( UserProfile ).GetProperties( BindingFlags.Public | BindingFlags.Instance );
			m_flatProperties		= new List< PropertyInfo >( properties.Length );
			foreach ( var prop in properties )
			{
				if ( prop.PropertyType.GetInterface( "IExtensible" ) == null ) // accept only basic types, copying all members including lists
					m_flatProperties.Add( prop );
			}
		}

		#region Debugging

		public int ForceErrorCategory { get; private set; }

		public int ForceErrorCode { get; private set; }

		public int ForceErrorCount { get; private set; }

		/// <summary>
		/// When false, forced errors apply only to top-level calls (depth 0). When true, they also
		/// hit the nested profile refresh started by HandleDataStoreError.
		/// </summary>
		public bool ForceErrorDuringSync { get; private set; }

		#endregion

		/// <summary>
		/// Both tokens read as empty until SetDataStore has supplied a store.
		/// </summary>
		public string SessionToken
		{
			get { return DataStore != null ? DataStore.SessionToken : string.Empty; }
		}

		public string RequestToken
		{
			get { return DataStore != null ? DataStore.RequestToken : string.Empty; }
		}

		#region User Profile Functions

		public NetworkDataStore	DataStore { get; private set; }

		/// <summary>
		/// Computes the next refresh interval in seconds. It starts at 600, lowers it to the
		/// soonest positive module expiry among equipped elements, then to the soonest positive
		/// quest deadline, never below 1. For example, a module expiring in 90,500 ms and a quest
		/// ending in 30,000 ms give 30.
		/// </summary>
		private void UpdateProfileTimers( UserProfile _profile )
		{
			// The timer is stopped first so that the restart below uses the newly computed
			// interval.
			m_timer.Stop();

			int interval = s_UpdateTimer;

			// Only the first AssassinCount() entries are scanned. Assassins with a null
			// equippedElements array are skipped by the inner loop condition.
			var assassinCount = _profile.AssassinCount();
			for (int index = 0; index < assassinCount; index++)
			{
				var assassin = _profile.assassins.assassins[index];
				for ( int equippedIndex = 0; assassin.equippedElements != null && equippedIndex < assassin.equippedElements.Length; equippedIndex++ )
				{
					var equippedElement = assassin.equippedElements[ equippedIndex ];
					if ( equippedElement.element.IsModule() && equippedElement.element.moduleData != null )
					{
						var timeSpan = Assets.Scripts.UI.Screens.ModuleScreen.ModuleFormatHelper.ComputeModuleExpireInMilliSeconds( equippedElement.element.moduleData );
						if ( timeSpan > 0 )
							interval = Math.Min( Math.Max( (int)timeSpan / 1000, 1 ), interval );
					}
				}
			}

			// Expired or absent quests report 0 or less and leave the interval unchanged.
			long lowestRemainingQuestTimeInMilliSeconds = Profile.GetLowestRemainingQuestTimeInMilliSeconds();
			if ( lowestRemainingQuestTimeInMilliSeconds > 0 )
			{
				// Uses the same conversion as for modules: whole seconds with a floor of 1.
				int lowestTimeOutInterval = Math.Max( (int)lowestRemainingQuestTimeInMilliSeconds / 1000, 1 );
				if ( lowestTimeOutInterval < interval )
					interval = lowestTimeOutInterval;
			}

			// Interval is in seconds. It is at most 600, so the profile is polled at least every
			// ten minutes while updates are enabled.
			m_timer.Interval = interval;
			m_timer.Start();
		}

		/// <summary>
		/// Merges each achievement without firing events, then fires onAchievementUpdate once for
		/// the whole batch. An empty array still fires the event once.
		/// </summary>
		private void Merge(Achievement[] _achievements)
		{
			for (int i = 0; i < _achievements.Length; ++i)
			{ 
				Merge(_achievements[i],false);
			}
			EventDelegate.Execute(onAchievementUpdate);
		}

		/// <summary>
		/// Replaces the entry with the same definitionId, or appends the achievement when none
		/// exists. Profile.achievements.entries must be non-null. The event fires only when
		/// _fireEvent is true.
		/// </summary>
		private void Merge(Achievement _achievement, bool _fireEvent = true)
		{
			for ( var i = 0; i < Profile.achievements.entries.Length; ++i )
			{
				if ( Profile.achievements.entries[ i ].definitionId == _achievement.definitionId )
				{
					Profile.achievements.entries[ i ] = _achievement;
                    if (_fireEvent)
                    {
                        EventDelegate.Execute(onAchievementUpdate);
                    }
					return;
				}
			}

			// The Add extension's return value is stored back, so the entries array is replaced
			// rather than grown in place.
			Profile.achievements.entries = Profile.achievements.entries.Add( _achievement );
		    if (_fireEvent)
		    {
		        EventDelegate.Execute(onAchievementUpdate);
		    }
		}

		/// <summary>
		/// A null friends message keeps the current friend list.
		/// </summary>
		private void Merge(FriendProfiles _friends)
		{
			if (_friends != null)
			{
				Profile.friends = _friends;
			}
		}

		/// <summary>
		/// Snapshots the current profile, then drops it so that Merge takes the first-profile path.
		/// The incoming profile is adopted whole instead of being merged field by field.
		/// </summary>
		public void ForceMerge( UserProfile _userProfile )
		{
			CopyProfileDate( m_profile, m_previousProfileData );
			
			// With m_profile null, Merge stores this exact instance and compares user ids against
			// LastProfileUserId.
			m_profile = null;
			SetUserProfile( _userProfile );		
		}

		/// <summary>
		/// Applies a profile from the server. The first profile is adopted as is and all matching
		/// events fire. Later profiles copy flat properties, replace each nested part that is
		/// non-null, detect level-ups and user changes, follow dirty-flag requests and report
		/// inventory changes with old and new values.
		/// </summary>
		private void Merge( UserProfile _userProfile )
		{
			var profileIdChanged = false;
			// First-profile path: the incoming instance becomes the held profile.
			if ( m_profile == null )
			{
				m_profile = _userProfile;
				// A user change counts only when an earlier id was recorded and differs, so the
				// very first login never triggers OnProfileUserChanged.
				profileIdChanged = !string.IsNullOrEmpty(LastProfileUserId) && m_profile.id != LastProfileUserId;
				LastProfileUserId = m_profile.id;
				
				// Because m_profile already points at the incoming profile, this holds the new
				// inventory, or an empty one when the profile has none. It is reported below with
				// no old inventory.
				Inventory previousInventory = new Inventory();
				if ( m_profile.Inventory != null )
					previousInventory = m_profile.Inventory;
				
				// Equipped elements of the adopted profile, passed to ItemNotificationManager
				// together with the inventory.
				List<EquippedElement> previousEquippedElements = new List<EquippedElement>();
				if ( Profile.assassins != null && Profile.assassins.assassins != null )
				{
					// Only the first AssassinCount() assassins are scanned. That count must
					// not exceed the array length, and each scanned assassin needs a non-null
					// equippedElements.
					for ( int assassinIndex = 0; assassinIndex < Profile.AssassinCount(); ++assassinIndex )
					{
						Assassin assassin = Profile.assassins.assassins[ assassinIndex ];
						for ( int equipedElementIndex = 0; equipedElementIndex < assassin.equippedElements.Length; ++equipedElementIndex )
							previousEquippedElements.Add( assassin.equippedElements[ equipedElementIndex ] );
					}
				}
				
				// if the ids differ we should remove lastUserAssassinId cache, which was needed for offline mode
				if (profileIdChanged)
				{
					TriggerAction(OnProfileUserChanged);
					m_profile.UpdateLocalStorageForNewProfile();
				}

				// Entitlements are taken from the incoming profile before any listener runs.
				m_entitlementManager.UpdatGrantedeEntitlements(_userProfile.entitlementInventory);

				// The first profile must carry counters, because MergeCounters reads its array
				// directly. The result is the shared cached instance indexed by ordinal.
				m_profile.counters = MergeCounters( _userProfile.counters );				

				// The null old inventory tells the notification manager that there is nothing to
				// diff against.
				Singleton<StateManager>.Instance.ItemNotificationManager.SendUpdate( previousInventory, null, previousEquippedElements );

				// An old maxSize of 0 signals to listeners that there was no earlier inventory.
				if ( OnInventoryUpdate != null )
					OnInventoryUpdate( previousInventory.elements, null, previousInventory.maxSize, 0 );
				// Each event fires only if the matching part exists in the adopted profile.
				if ( m_profile.counters != null )
					EventDelegate.Execute( onCountersUpdate );
				if ( m_profile.achievements != null )
					EventDelegate.Execute( onAchievementUpdate );
				if(m_profile.eventsProgress != null)
					TriggerAction(OnEventProgressChanged);
				if ( m_profile.assassins != null )
					TriggerAction( OnAssassinDataChanged );
				
				// Returning here skips the level-up check, which has no earlier level to compare,
				// and the field-by-field merge. SetUserProfile still fires OnProfileUpdate and
				// rearms the timer afterwards.
				return;
			}
			else
			{
				// A different user id on an already held profile means a user switch. The data
				// store is told the new username before anything is overwritten.
				if ( Profile.id != _userProfile.id )
				{
					if (DataStore != null)
					{
						DataStore.SetApplicationUsername(_userProfile.id);
					}

					// m_profile still holds the old user at this point, so the outgoing id is
					// recorded.
					LastProfileUserId = m_profile.id;

					profileIdChanged = true;
				}
			}

			// Checked before the flat copy below, while m_profile.level still has the old value.
			// For example, going from 7 to 9 raises OnLevelUp(7, 9) once, not once per level.
			if ( m_profile.level < _userProfile.level && OnLevelUp != null )
			{
				OnLevelUp( m_profile.level, _userProfile.level );
			}

			// Every flat property is overwritten with the incoming value, null or default
			// included. Nested messages are handled separately below.
			foreach ( var prop in m_flatProperties )
			{
				// those three objects are deepcopied and assigned in first level members below
				prop.SetValue( Profile, prop.GetValue( _userProfile, null ), null );
			}

			bool countersChanged = false;
			
            // Taken after the flat copy but before the nested parts are replaced, so the snapshot
            // holds the previous assassins, missions, counters and the other nested parts.
            CopyProfileDate(m_profile, m_previousProfileData);

			// Each nested part below is replaced only when the response contains it. A partial
			// refresh, such as a counters-only request, therefore leaves the other parts as they
			// were.
			if ( _userProfile.assassins != null )
			{
				Profile.assassins = _userProfile.assassins;
				TriggerAction( OnAssassinDataChanged );
			}

			if ( _userProfile.resources != null )
			{
				Profile.resources = _userProfile.resources;
			}

			if ( _userProfile.counters != null )
			{
				// Counters go through MergeCounters so that listeners always see a dense array
				// indexed by counter type.
				Profile.counters = MergeCounters( _userProfile.counters );
				countersChanged = true;
			}

			if ( _userProfile.friends != null )
			{
				Profile.friends = _userProfile.friends;
			}

			if ( _userProfile.achievements != null )
			{
				Profile.achievements = _userProfile.achievements;
			}

			if ( _userProfile.payUnlockedClasses != null )
			{
				Profile.payUnlockedClasses = _userProfile.payUnlockedClasses;
			}

			if ( _userProfile.tutorial != null )
			{
				Profile.tutorial = _userProfile.tutorial;
			}
			
			// The entitlement manager is updated before the profile field, so both agree once
			// listeners run.
			if ( _userProfile.entitlementInventory != null )
			{
				m_entitlementManager.UpdatGrantedeEntitlements(_userProfile.entitlementInventory);
				Profile.entitlementInventory = _userProfile.entitlementInventory;
			}

			if ( _userProfile.missionCollection != null )
			{
				Profile.missionCollection = _userProfile.missionCollection;
			}

			if ( _userProfile.progressionQuests != null )
			{
				Profile.progressionQuests = _userProfile.progressionQuests;
			}

			if ( _userProfile.userSettings != null )
			{
				Profile.userSettings = _userProfile.userSettings;
			}

			if(_userProfile.eventsProgress != null)
			{
				Profile.eventsProgress = _userProfile.eventsProgress;
				TriggerAction(OnEventProgressChanged);
			}

			// if the ids differ we should remove lastUserAssassinId cache, which was needed for offline mode
			if ( profileIdChanged )
			{
				TriggerAction( OnProfileUserChanged );
				Profile.UpdateLocalStorageForNewProfile();
			}

			// Fired after all parts are replaced, so counter listeners can read a consistent
			// profile.
			if ( countersChanged )
				EventDelegate.Execute( onCountersUpdate );

			// dirtyFlags is a bitmask, and each set bit starts its own follow-up request. For
			// example, with the friends and mails bits both set, GetMyFriends and GetMailHeaders
			// both run and each fires OnProfileUpdate when it completes.
			if ( _userProfile.dirtyFlags != 0 )
			{
				if ((_userProfile.dirtyFlags & (int)EDirtyFlag.DirtyFriends) != 0)
				{
					// Refetches the friend list. The GetMyFriends handler merges it, and the
					// callback then refreshes profile listeners.
					GetMyFriends(e => TriggerAction(OnProfileUpdate));
				}
				if ( ( _userProfile.dirtyFlags & (int)EDirtyFlag.DirtyMailsCache ) != 0 )
				{
					// Clears the cached mail contents.
					MailCache.Clear();
				}
				if ((_userProfile.dirtyFlags & (int)EDirtyFlag.DirtyMails) != 0)
				{
					Singleton<StateManager>.Instance.MailManager.GetMailHeaders(headers => TriggerAction(OnProfileUpdate));
				}
				if ((_userProfile.dirtyFlags & (int)EDirtyFlag.DirtyCounters) != 0)
				{
					// Requests a profile with only the fifth flag (_needCounter) set. Its merge
					// replaces only counters among the nested parts, then the callback fires
					// OnProfileUpdate and onCountersUpdate.
					this.UpdateUserProfile(false, false, false, false, true, false, false, false, false, false, false, (IAsyncResult _ar) => { this.TriggerAction(this.OnProfileUpdate); EventDelegate.Execute(this.onCountersUpdate); });
				}
			}

			// The old inventory is kept so that listeners and the notification manager can diff
			// the old contents against the new.
			if (_userProfile.Inventory != null)
			{
				Inventory oldInventory = Profile.Inventory;

				Profile.Inventory = _userProfile.Inventory;
				Inventory currentInventory = Profile.Inventory;

				List<EquippedElement> equippedElements = new List<EquippedElement>();
				// Unlike the first-profile path, this scans the whole assassins array. Each
				// assassin needs a non-null equippedElements array here.
				for(int assassinIndex = 0; assassinIndex < Profile.assassins.assassins.Length; ++assassinIndex)
				{
					for(int equippedElementIndex = 0; equippedElementIndex < Profile.assassins.assassins[assassinIndex].equippedElements.Length; ++equippedElementIndex)
						equippedElements.Add( Profile.assassins.assassins[assassinIndex].equippedElements[equippedElementIndex]);
				}
				Singleton<StateManager>.Instance.ItemNotificationManager.SendUpdate(currentInventory, oldInventory, equippedElements);

				if ( OnInventoryUpdate != null )
					OnInventoryUpdate( currentInventory.elements, oldInventory.elements, currentInventory.maxSize, oldInventory.maxSize );
			}
		}

		/// <summary>
		/// Converts the server's sparse counter list into a dense array indexed by ECounterType
		/// ordinal. All slots are reset to 0, then each server counter is written to its ordinal.
		/// Counters absent from the response read as 0, ordinals past the array are ignored, and
		/// with duplicate ordinals the later entry wins.
		/// </summary>
		private Counters MergeCounters( Counters _serverCounters )
		{
			if ( m_cachedCounters == null )
			{
				// Built only once. Later calls reuse the same array and only rewrite the num
				// values.
				var counterTypes = Enum.GetValues( typeof( ECounterType ) ).Cast< ECounterType[] >();

				// Size is the last enum value plus one. For example, if the last enum value is 12,
				// slots 0 to 12 exist and an ordinal of 13 from the server is skipped.
				int maxCounterTypeOrdinal = (int)counterTypes[ counterTypes.Length - 1 ] + 1;
				m_cachedCounters = new Counters { counters = new Counter[ maxCounterTypeOrdinal ] };
				for ( int i = 0; i < m_cachedCounters.counters.Length; ++i )
				{
					m_cachedCounters.counters[ i ] = new Counter { ECounterTypeOrdinal = i, num = 0 };
				}
			}
			int cachedCounterCount = m_cachedCounters.counters.Length;
			// Zeroing first makes counters the server omitted read as 0 instead of keeping a stale
			// value from the previous merge.
			for ( int i = 0; i < cachedCounterCount; ++i )
			{
				m_cachedCounters.counters[ i ].num = 0;
			}

			for ( int i = 0; i < _serverCounters.counters.Length; ++i )
			{
				Counter counter = _serverCounters.counters[ i ];
				// Guards against counter types the client does not know yet.
				if ( counter.ECounterTypeOrdinal >= cachedCounterCount ) continue;
				m_cachedCounters.counters[ counter.ECounterTypeOrdinal ].num = counter.num;
			}
			// The same instance is returned every time, so earlier holders of it see the updated
			// numbers too.
			return m_cachedCounters;
		}

		/// <summary>
		/// Records the nested profile parts before a mission starts, so post-mission screens can
		/// compare against them.
		/// </summary>
		public void SaveLastProfileDateBeforeMission()
		{
			// keep last profile date before mission
			CopyProfileDate( Profile, LastProfileDataBeforeMission );
		}

		/// <summary>
		/// Fills a snapshot with the profile's nested parts and clears MissionUpdateShownToUse.
		/// Offline it does nothing, so the snapshot keeps its previous contents.
		/// </summary>
		private void CopyProfileDate( UserProfile _profile, LastProfileData _target)
		{
			if ( Main.Instance.IsNetworkEnabled )
			{
				_target.MissionUpdateShownToUse = false;
				_target.Assassins = _profile.assassins;
				_target.EntitlementInventory = _profile.entitlementInventory;
				_target.MissionCollection = _profile.missionCollection;
				_target.Counters = _profile.counters;
				_target.ProgressionQuests = _profile.progressionQuests;
				_target.EventsProgress = _profile.eventsProgress;
			}
		}

		/// <summary>
		/// Skips a null hook and otherwise forwards the parameters to SimpleDelegate.Trigger.
		/// </summary>
		private void TriggerAction( SimpleDelegate _action, params object[] _params )
		{
			if ( _action != null )
				_action.Trigger( _params );
		}

		/**
		 * Handles current profile timer, so it queries again
		 * if lowest stack of needed profile update items has been reached
		 */
		private void HandleTimerEvent( float _duration, int _loops )
		{
			// Stop timer flow
			m_timer.Stop();
			// Query current UserProfile
			UpdateUserProfile(null);
		}

		/// <summary>
		/// Returns immediately. The request, its retries and the callback all run later in a
		/// coroutine on Main.Instance. _callDepth is 0 for top-level calls and 1 for the refresh
		/// started from an error.
		/// </summary>
		private void GenericDataStoreCall<T>( DelegateAsyncResult<T> delegateAsyncResult, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null
            , Action<T> delegateHandleUpdate = null, int _callDepth = 0 ) 
		    where T : IExtensible
		{
			Main.Instance.StartCoroutine( FetchGenericResponse( delegateAsyncResult, _callback, _scheduler, delegateHandleUpdate, _callDepth ) );
		}

		/// <summary>
		/// The flags are passed to GetPlayerProfile in the same order. The response is then merged
		/// as a partial profile, where absent nested parts keep their current values.
		/// </summary>
		public void UpdateUserProfile( bool _needInventory, bool _needAssassins, bool _needResources, bool _needMissions, bool _needCounter, bool _needAchievements, bool _needTutorial, bool _needEntitlements, bool _needUserSettings, bool _needProgressionQuests, bool _needEventsProgress, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0 )
		{
			GenericDataStoreCall<GetUserProfileResponse>(
				() =>
				{
					return DataStore.GetPlayerProfile( _needInventory, _needAssassins, _needResources, _needMissions, _needCounter, _needAchievements, _needTutorial, _needEntitlements, _needUserSettings, _needProgressionQuests, _needEventsProgress );
				}, _callback, _scheduler, null, _callDepth );
		}

		/// <summary>
		/// Requests the full profile. The refresh timer and the error handling both use this
		/// overload.
		/// </summary>
		public void UpdateUserProfile( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0 )
		{
			GenericDataStoreCall<GetUserProfileResponse>( () => { return DataStore.GetPlayerProfile(); }, _callback, _scheduler, null, _callDepth );
		}

		/// <summary>
		/// On success, the handler finishes the store transaction with response.transactionId and
		/// logs the purchase. A failed verification is resent up to four times like any other
		/// request.
		/// </summary>
		public void VerifyReceipt(string _productId, string _transactionId, string _originalTransactionId, string _receiptData, string _currencyCode, string _cost, string _formattedPrice,
            AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            GenericDataStoreCall<VerifyReceiptResponse>( () =>
            {
                return DataStore.VerifyReceipt( _transactionId, _originalTransactionId, _receiptData, _currencyCode, _cost, _formattedPrice, null, null );
            }, _callback, _scheduler, response =>
            {
                // The handler runs only when Result() returns without throwing, so a rejected
                // receipt never reaches FinishReceiptValidation.
                FinishReceiptValidation( _currencyCode, _cost, _productId, response.vallaraTransactionId, response.transactionId );
            });
        }


		/// <summary>
		/// Same flow as VerifyReceipt, but the transaction is finished with the response's
		/// purchaseToken.
		/// </summary>
		public void VerifyGoogleReceipt(string _productId, string _receiptSignature, string _receiptData, string _currencyCode, string _cost, string _formattedPrice,
            AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
        {
            GenericDataStoreCall<VerifyGoogleReceiptResponse>( () =>
            {
                return DataStore.VerifyGoogleReceipt( _receiptSignature, _receiptData, _currencyCode, _cost, _formattedPrice, null, null );
            }, _callback, _scheduler, response =>
            {
                FinishReceiptValidation(_currencyCode, _cost, _productId, response.vallaraTransactionId, response.purchaseToken);
            });
        }

        /// <summary>
        /// Closes the store transaction first. Analytics events and onDirectPurchasedVerifyed run
        /// only when the server returned a non-empty vallaraTransactionId.
        /// </summary>
        void FinishReceiptValidation(string _currencyCode, string _cost, string _productId, string _vallaraTransactionId, string _purchaseTokenReceipt)
        {
            // Runs before the transaction-id check, so the transaction is finished even when no
            // analytics are logged.
            DataStore.FinishTransaction(_purchaseTokenReceipt);

            // An empty server transaction id skips all tracking and the purchase callback.
            if(!string.IsNullOrEmpty(_vallaraTransactionId))
            {
                var analyticsParams = new Dictionary<string, string>();

                analyticsParams.Add("Money_Currency", _currencyCode);
                analyticsParams.Add("Money_IAP", _cost);
                analyticsParams.Add("Object_ID", _productId);
                analyticsParams.Add("Transaction_ID", _vallaraTransactionId);

                FlurryAnalyticsManager.LogEventWithParameters(FlurryAnalyticsManager.LogEventIds.IAP, analyticsParams);

                var facebookParams = new Dictionary<string, object>();

                facebookParams.Add("currencyCode", _currencyCode);
                facebookParams.Add("rawPrice", _cost);
                facebookParams.Add("productId", _productId);
                facebookParams.Add("transactionId", _vallaraTransactionId);

                // _cost must be accepted by float.Parse. An exception here reaches
                // UpdateProfileUsingResponseType, which treats it like a failed request and so
                // leads to a retry.
                FacebookManager.LogPurchase(float.Parse((string)facebookParams["rawPrice"]), (string)facebookParams["currencyCode"], facebookParams);

                MATManager.LogPurchase(_productId, _vallaraTransactionId, float.Parse(_cost), _currencyCode);

                // Listeners receive the product id only after every tracking call has completed.
                if(onDirectPurchasedVerifyed != null)
                {
                    onDirectPurchasedVerifyed(_productId);
                }
            }
        }

		public void	ModifyUserSettings( UserSettings _userSettings, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ModifyUserSettingsResponse>(
				() =>
				{
					return DataStore.ModifyUserSettings( _userSettings );
				}, _callback, _scheduler );
		}

		public void	ModifyPlayerProfileName( string _profileName, ESocialNetwork _socialNetwork, string _accessToken = null, EModuleOrigin _origin = EModuleOrigin.ModuleOrigin_Invalid, bool _forceFacebookLinkToCurrent = false, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ModifyProfileNameResponse>( () => { return DataStore.ModifyPlayerProfileName( _profileName, _socialNetwork, _accessToken, _origin, _forceFacebookLinkToCurrent ); }, _callback, _scheduler );
		}

		public void	QueryFbStatus( string _fbAccessToken, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<FBStatusResponse>(
				() =>
				{
					return DataStore.QueryFBStatus( _fbAccessToken, _socialNetwork);
				}, _callback, _scheduler );
		}

		public void	QueryFbStatusById( string _facebookId, ESocialNetwork _socialNetwork, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<FBStatusByIdResponse>(
				() =>
				{
					return DataStore.QueryFBStatusById( _facebookId, _socialNetwork );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// On success, stores the new statics version in the data store and pushes every statics
		/// table into TemplateManager.
		/// </summary>
		public void	GetStatics( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0 )
		{
			GenericDataStoreCall<GetStaticsResponse>(
				() =>
				{
					return DataStore.GetStatics( 0 );
				}, _callback, _scheduler, response => {
					// The version is stored before the tables are applied.
					DataStore.UpdateStaticsVersion( response.statics.staticsVersion );
					updateTemplateManager( response.statics );
				},  _callDepth );
		}
        
		/// <summary>
		/// Overwrites every TemplateManager table with the one from statics, including with null
		/// when statics lacks it. The heroic rank table is rebuilt as an array indexed by each
		/// entry's rankIdx.
		/// </summary>
		void updateTemplateManager( Statics statics ) 
		{	
			Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition = statics.avatarClassDefinitions;
			Singleton<StateManager>.Instance.TemplateManager.XpPerLevelTable = statics.xpPerLevelTable;
			Singleton<StateManager>.Instance.TemplateManager.ItemSellMapping = statics.itemSellMapping;
			Singleton<StateManager>.Instance.TemplateManager.LocationUnlockMappings = statics.locationUnlockMappings;
			Singleton<StateManager>.Instance.TemplateManager.ShopTable = statics.shopTable;
			Singleton<StateManager>.Instance.TemplateManager.TimeToHardCurrencyMapping = statics.timeToHardCurrencyMapping;
			Singleton<StateManager>.Instance.TemplateManager.Globals = statics.globals;
			Singleton<StateManager>.Instance.TemplateManager.DirectPurchasesShopTable = statics.hcShopTable;
			Singleton<StateManager>.Instance.TemplateManager.AchievementCategoryMapping = statics.achievementCategoryMapping;
			Singleton<StateManager>.Instance.TemplateManager.AchievementMapping = statics.achievementMapping;
			Singleton<StateManager>.Instance.TemplateManager.InventorySlotsCostsMapping = statics.inventorySlotCostsMapping;
			Singleton<StateManager>.Instance.TemplateManager.AssassinSlotsCostsMapping = statics.assassinSlotCostsMapping;
			Singleton<StateManager>.Instance.TemplateManager.SkillTrainingTimeMapping = statics.skillTrainingTimeMapping;
			Singleton<StateManager>.Instance.TemplateManager.SecondSkillTreeCostMapping = statics.secondSkillTreeCostMapping;
			Singleton<StateManager>.Instance.TemplateManager.LevelSkillPointMapping = statics.levelSkillPointMapping;
			Singleton<StateManager>.Instance.TemplateManager.EventTemplates = statics.eventTemplates;
			Singleton<StateManager>.Instance.TemplateManager.EventsUserFriendlyMapping = statics.eventsUserFriendlyMapping;
			Singleton<StateManager>.Instance.TemplateManager.ForgeMapping = statics.forgeMapping;
			Singleton<StateManager>.Instance.TemplateManager.MysteryBoxMapping = statics.mysteryBoxMapping;
			Singleton<StateManager>.Instance.TemplateManager.CampaignCatalog = statics.campaignCatalog;
			Singleton<StateManager>.Instance.TemplateManager.StoryMissionRewardMapping = statics.storyMissionRewardMapping;
			Singleton<StateManager>.Instance.TemplateManager.MailBoxMapping = statics.mailBoxMapping;
			Singleton<StateManager>.Instance.TemplateManager.ResourcePropertiesMapping = statics.resourcePropertiesMapping;
			Singleton<StateManager>.Instance.TemplateManager.CounterTypeLocaKeyMapping = statics.counterTypeLocaKeyMapping;

			// Cleared first, so statics without heroic ranks do not leave an older table in place.
			Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping = null;
			if ( statics.heroicRankMapping != null )
			{
				// The array length equals the entry count, so every rankIdx must lie between 0 and
				// count−1. An index that no entry fills stays null.
				Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping = new HeroicRankMapping.Entry[ statics.heroicRankMapping.entries.Length ];
				for ( int i = 0; i < statics.heroicRankMapping.entries.Length; i++ )
				{
					var entry = statics.heroicRankMapping.entries[ i ];
					// Entries are placed by rankIdx, not by list order. For example, entries with
					// rankIdx 2, 0 and 1 end up at slots 2, 0 and 1.
					Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping[ entry.rankIdx ] = entry;
				}
			}

			Singleton<StateManager>.Instance.TemplateManager.MissionLootScalingMapping = statics.missionLootScalingMapping;
			Singleton<StateManager>.Instance.TemplateManager.MissionTypeLootMapping = statics.missionTypeLootMapping;

			Singleton<StateManager>.Instance.TemplateManager.TutorialCategoryMapping = statics.tutorialCategoryMapping;
		}

		/// <summary>
		/// The dictionary maps a resource type value to the amount to buy.
		/// </summary>
		public void	BuyResources( Dictionary< int, long > _resourceAmounts, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<BuyResourcesResponse>(
				() =>
				{
					return DataStore.BuyResources( _resourceAmounts, _origin );
				}, _callback, _scheduler );
		}

		public void	TrainAssassin( string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<TrainAssassinResponse>(
				() =>
				{
					return DataStore.TrainAssassin( _assassinId, _skillTierClass, _tierId, _tierSkillType );
				}, _callback, _scheduler );
		}

		public void	TrainAssassinDuringTutorial( string _assassinId, AssassinSkillInTraining.SkillClass _skillTierClass, int _tierId, AssassinSkillInTraining.SkillType _tierSkillType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<TrainAssassinDuringTutorialResponse>(
				() =>
				{
					return DataStore.TrainAssassinDuringTutorial( _assassinId, _skillTierClass, _tierId, _tierSkillType );
				}, _callback, _scheduler );
		}

		public void	UnlockTier( string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<UnlockTierResponse>(
				() =>
				{
					return DataStore.UnlockTier( _assassinId, _tierId, _skillClass );
				}, _callback, _scheduler );
		}

		public void	UnlockPassiveSkill( string _assassinId, int _tierId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<UnlockPassiveSkillResponse>(
				() =>
				{
					return DataStore.UnlockPassiveSkill( _assassinId, _tierId, _skillClass );
				}, _callback, _scheduler );
		}		
		
		
		
		public void	CollectAdRewards( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<CollectAdRewardsResponse>(
				() =>
				{
					return DataStore.CollectAdRewards();
				}, _callback, _scheduler );
		}

		public void EquipElement( string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<EquipElementResponse>(
				() =>
				{
					return DataStore.EquipElement( _assassinId, _elementId, _callback, _scheduler );
				}, _callback, _scheduler );
		}

		public void	UnequipElement( string _assassinId, string _elementId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<UnequipElementResponse>(
				() =>
				{
					return DataStore.UnequipElement( _assassinId, _elementId );
				}, _callback, _scheduler );
		}

		public void SellItem( string _itemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SellItemResponse>(
				() =>
				{
					return DataStore.SellItem( _itemId );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// Stores the mission token and prepares the mission avatar. As a handler, it runs before
		/// the response's userProfile is merged, so it sees the profile as it was before opening.
		/// </summary>
		public void HandleOpenMissionResponse( OpenMissionResponse response )
		{
			// The same token is kept twice: as the UIMissionToken converted from its token string,
			// and as the raw message.
			Singleton<StateManager>.Instance.ProfileManager.MissionTicket = response.missionToken.token;
			Singleton<StateManager>.Instance.ProfileManager.MissionToken = response.missionToken;
		
			Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.OnEnterNextMission();
										// Find assassin using assassin id. If nothing is found, continue with null assassin.
            Singleton<Assets.Scripts.Mission.Definitions.AvatarData>.Instance.PrepareMission(Singleton<StateManager>.Instance.ProfileManager.Profile.GetAssassin(response.missionToken.assassinId),
										// Find hireling using hireling id from ticket. If hireling id is empty, it means we are not operating any hireling
										//  Input to find hireling is assassin specific, so take the hireling from our selected assassin
		                                Singleton<StateManager>.Instance.ProfileManager.GetHireling(response.missionToken.hirelingId),
										//  Apply module
		                                response.missionToken.module);
		}

		/// <summary>
		/// Mutes the mission manager before sending, whether or not the request later succeeds.
		/// HandleOpenMissionResponse runs on success.
		/// </summary>
		public void	OpenMission( string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, bool _isRetry, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			// The mute happens once per call, not once per retry attempt.
			Singleton<Assets.Scripts.Mission.MissionManager>.Instance.Mute();

			GenericDataStoreCall<OpenMissionResponse>(
				() =>
				{
					return DataStore.OpenMission( _missionGuid, _assassinId, _hirelingId, _campaignId, _rank, _isRetry );
				}, _callback, _scheduler, HandleOpenMissionResponse );
		}

		public void	EndMission( MissionResult _missionResult, string _ticket, bool _won, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<EndMissionResponse>(
				() =>
				{
					return DataStore.EndMission( _missionResult, _ticket, _won );
				}, _callback, _scheduler );
		}

		public void	GetMissionInfo( string _missionGuid, string _assassinId, string _hirelingId, string _campaignId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetMissionInfoResponse>(
				() =>
				{
					return DataStore.GetMissionInfo( _missionGuid, _assassinId, _hirelingId, _campaignId, _rank );
				}, _callback, _scheduler );
		}

		public void	RefreshMissionList( string _assassinId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<RefreshMissionListResponse>(
				() =>
				{
					return DataStore.RefreshMissionList( _assassinId, _rank );
				}, _callback, _scheduler );
		}

		public void	Revive( string _missionToken, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ReviveResponse>(
				() =>
				{
					return DataStore.Revive( _missionToken, _paymentResource );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// Mutes the mission manager before the removal request is sent.
		/// </summary>
		public void	RemoveHirelingAndMission( string _campaignId, string _missionId, string _assassinId, int _rank, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			Singleton<Assets.Scripts.Mission.MissionManager>.Instance.Mute();

			GenericDataStoreCall<RemoveHirelingAndMissionResponse>(
				() =>
				{
					return DataStore.RemoveHirelingAndMission( _campaignId, _missionId, _assassinId, _rank );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// Sends the current AssassinCount with the creation request.
		/// </summary>
		public void	CreateAssassin( Assassin.EClassTypeId _avatarType, string _headGuid, string _customName, int _firstNameLocaId, int _lastNameLocaId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<CreateAssassinResponse>(
				() =>
				{
					// The count is read inside the lambda, so each retry attempt sends the value
					// as it stands when that attempt starts.
					return DataStore.CreateAssassin( _avatarType, _headGuid, _customName, _firstNameLocaId, _lastNameLocaId, Profile.AssassinCount() );
				}, _callback, _scheduler );
		}

		public void	DeleteAssassin( string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<DeleteAssassinResponse>(
				() =>
				{
					return DataStore.DeleteAssassin( _assassinId );
				}, _callback, _scheduler );
		}

		public void	GetForeignAssassinByAssassinId( string _userIdHash, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetForeignAssassinResponse>(
				() =>
				{
					return DataStore.GetForeignAssassinByAssassinId( _userIdHash, _assassinId );
				}, _callback, _scheduler );
		}

		public void	GetForeignAssassinByHirelingId( string _hirelingId, string _assassinId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetForeignAssassinResponse>(
				() =>
				{
					return DataStore.GetForeignAssassinByHirelingId( _hirelingId, _assassinId );
				}, _callback, _scheduler );
		}

		public void	GetForeignAssassinByUserId( string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetForeignAssassinResponse>(
				() =>
				{
					return DataStore.GetForeignAssassinByUserId( _userId );
				}, _callback, _scheduler );
		}

		public void ResetSkillTree( string _assassinId, AssassinSkillInTraining.SkillClass _skillClass, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ResetSkillTreeResponse>(
				() =>
				{
					return DataStore.ResetSkillTree( _assassinId, _skillClass );
				}, _callback, _scheduler );
		}

		public void SetExtendedClass( string _assassinId, Assassin.EClassTypeId classType, EResourceType _resourceType, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SetExtendedClassTypeResponse>(
				() =>
				{
					return DataStore.SetExtendedClass( _assassinId, classType, _resourceType );
				}, _callback, _scheduler );
		}

		public void	UpdateSkillWheel( string _assassinId, SkillWheel skillWheel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<UpdateSkillWheelResponse>(
				() =>
				{
					return DataStore.UpdateSkillWheel( _assassinId, skillWheel );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// The empty handler works like passing none, because both paths call Result() and errors
		/// surface the same way.
		/// </summary>
		public void	UserProfileCheat( CheatRequest.CheatType _cheatType, string _assassinId = "", CheatParameters _params = null, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<CheatResponse>(
				() =>
				{
					return DataStore.UserProfileCheat( _cheatType, _assassinId, _params );
				}, _callback, _scheduler, response => {} );
		}

		public void	GetMissionByName( string _name, bool _isElite, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<CheatResponse>(
				() =>
				{
					return DataStore.GetMissionByName( _name, _isElite );
				}, _callback, _scheduler );
		}

		public void	SimulateLootRoll( string _rollCode, bool _giveLoot = false, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SimulateLootRollResponse>(
				() =>
				{
					return DataStore.SimulateLootRoll( _rollCode, _giveLoot );
				}, _callback, _scheduler );
		}

		public void	PurchaseInGameShopItem( Resources _costs, string _shopItemId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<PurchaseInGameItemResponse>(
				() =>
				{
					return DataStore.PurchaseInGameShopItem( _costs, _shopItemId );
				}, _callback, _scheduler );
		}
		

		/// <summary>
		/// The caller passes how many slots were already bought, along with the currency to pay
		/// with.
		/// </summary>
		public void	PurchaseAssassinSlot( int _numAlreadyPurchasedSlots, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<PurchaseAssassinSlotResponse>(
				() =>
				{
					return DataStore.PurchaseAssassinSlot(_numAlreadyPurchasedSlots, _paymentResource);
				}, _callback, _scheduler );
		}

		public void	PurchaseInventorySlot( int _numSlotPurchases, EResourceType _paymentResource, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<PurchaseInventorySlotResponse>(
				() =>
				{
					return DataStore.PurchaseInventorySlot( _numSlotPurchases, _paymentResource );
				}, _callback, _scheduler );
		}
		
		public void	EarlyAccessClass( Assassin.EClassTypeId _classType, EResourceType _currency, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null)
		{
			GenericDataStoreCall<EarlyAccessClassResponse>(
				() =>
				{
					return DataStore.EarlyAccessClass( _classType, _currency );
				}, _callback, _scheduler );
		}

		public void	GetMailHeaders( long _lastTimeStamp, int _maxHeaders = 0, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetMailHeadersResponse>(
				() =>
				{
					return DataStore.GetMailHeaders( _lastTimeStamp, _maxHeaders );
				}, _callback, _scheduler );
		}

		public void	GetMailBody( string _headerId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetMailBodyResponse>(
				() =>
				{
					return DataStore.GetMailBody( _headerId );
				}, _callback, _scheduler );
		}

		public void	ProcessMail( string _headerId, bool _accept, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ProcessMailResponse>(
				() =>
				{
					return DataStore.ProcessMail( _headerId, _accept );
				}, _callback, _scheduler );
		}

		public void	SendMail( string _receiverId, string _subject, string _body, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SendMailResponse>(
				() =>
				{
					return DataStore.SendMail( _receiverId, _subject, _body);
				}, _callback, _scheduler );
		}

		public void	DeleteMails( List< string > _headerIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<DeleteMailsResponse>(
				() =>
				{
					return DataStore.DeleteMails( _headerIds );
				}, _callback, _scheduler );
		}

		public void	SendFriendRequest( string _userIdHash, EModuleOrigin _origin, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SendFriendRequestResponse>(
				() =>
				{
					return DataStore.SendFriendRequest( _userIdHash, _origin );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// The handler merges the returned friend list. A null list keeps the current one.
		/// </summary>
		public void	GetMyFriends( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetMyFriendsResponse>(
				() =>
				{
					return DataStore.GetMyFriends();
				}, _callback, _scheduler, response => { Merge( response.friends ); } );
		}

		public void	RemoveFriend( string _userId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<RemoveFriendResponse>(
				() =>
				{
					return DataStore.RemoveFriend( _userId );
				}, _callback, _scheduler );
		}
		
		/// <summary>
		/// The handler merges the single returned achievement and fires onAchievementUpdate.
		/// </summary>
		public void	ReadAchievement( string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ReadAchievementResponse>(
				() =>
				{
					return DataStore.ReadAchievement( _achievmentId, _rankIdx );
				}, _callback, _scheduler, response => { Merge( response.readAchievement ); } );
		}

		/// <summary>
		/// The claimed achievement replaces the entry with its definitionId, or is appended when
		/// there is none.
		/// </summary>
		public void	ClaimAchievement( string _achievmentId, int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ClaimAchievementResponse>(
				() =>
				{
					return DataStore.ClaimAchievement( _achievmentId, _rankIdx );
				}, _callback, _scheduler, response => { Merge( response.claimedAchievement ); } );
		}

		public void ClaimQuestReward( int _rankIdx, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ClaimQuestRewardResponse>(
				() =>
				{
					return DataStore.ClaimQuestReward( _rankIdx );
				}, _callback, _scheduler );
		}
		
		public void ClaimWeeklyEventReward( string _challengeId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ClaimWeeklyEventRewardResponse>(
				() =>
				{
					return DataStore.ClaimWeeklyEventReward( _challengeId );
				}, _callback, _scheduler );
		}
		
		
		public void GetLeaderBoards( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetLeaderBoardsResponse>(
				() =>
				{
					return DataStore.GetLeaderBoards();
				}, _callback, _scheduler );
		}

		public void	GetResetProfile( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetResetProfileResponse>(
				() =>
				{
					return DataStore.GetResetProfile();
				}, _callback, _scheduler );
		}

		public void	OpenMysteryBox( Quality.EQuality _quality, EMysteryBoxType _mysteryBoxType, string _assassinId, string _itemId, bool _startChain, bool _overspending, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<OpenMysteryBoxResponse>(
				() =>
				{
					return DataStore.OpenMysteryBox( _quality, _mysteryBoxType, _assassinId, _itemId, _startChain, _overspending );
				}, _callback, _scheduler );
		}

		public void	ClaimMysteryBox( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ClaimMysteryBoxResponse>(
				() =>
				{
					return DataStore.ClaimMysteryBox();
				}, _callback, _scheduler );
		}

		public void	GetMysteryBoxInfo( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetMysteryBoxInfoResponse>(
				() =>
				{
					return DataStore.GetMysteryBoxInfo();
				}, _callback, _scheduler );
		}

		/// <summary>
		/// Sends the message to BE that the given achievements have been triggered during the mission. The BE needs to check if some
		/// Achievement levels are thereby reached and raises the level (and in this case adds an ActiveAbility) if required.
		/// </summary>
		/// <param name="_achievementIds">Achievements.</param>
		/// <param name="_callback">Callback.</param>
		/// <param name="_scheduler">Scheduler.</param>
		public void ReachNewAchievements( List< string > _achievementIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			// The handler merges every returned entry and fires onAchievementUpdate once. The
			// response must contain an achievements message.
			GenericDataStoreCall<ReachNewAchievementsResponse>(
				() =>
				{
					return DataStore.ReachNewAchievements( _achievementIds );
				}, _callback, _scheduler, response => { Merge( response.achievements.entries ); } );
		}

		public void	SetTutorialStep( ETutorialCategory _category, int _counter, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SetTutorialStepResponse>(
				() =>
				{
					return DataStore.SetTutorialStep( _category, _counter );
				}, _callback, _scheduler );
		}

		public void	SkipTutorial( AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SkipTutorialResponse>(
				() =>
				{
					return DataStore.SkipTutorial();
				}, _callback, _scheduler );
		}

		public void	SetTutorialFinished( ETutorialCategory _category, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<SetTutorialFinishedResponse>(
				() =>
				{
					return DataStore.SetTutorialFinished( _category );
				}, _callback, _scheduler );
		}

		public void	Forge( List< string > _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ForgeResponse>(
				() =>
				{
					return DataStore.Forge( _elementIds, _expectedCost, _expectedItemLevel );
				}, _callback, _scheduler );
		}
		
		public void	ForgeReroll( Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ForgeRerollResponse>(
				() =>
				{
					return DataStore.ForgeReroll( _expectedCost );
				}, _callback, _scheduler );
		}
		
		public void	ForgeDuringTutorial( List< string > _elementIds, Resource _expectedCost, int _expectedItemLevel, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ForgeDuringTutorialResponse>(
				() =>
				{
					return DataStore.ForgeDuringTutorial( _elementIds, _expectedCost, _expectedItemLevel );
				}, _callback, _scheduler );
		}
		
		public void	ForgeRerollDuringTutorial( Resource _expectedCost, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<ForgeRerollDuringTutorialResponse>(
				() =>
				{
					return DataStore.ForgeRerollDuringTutorial( _expectedCost );
				}, _callback, _scheduler );
		}
		
		public void GetTwitterTimeline( ELanguages _language, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null )
		{
			GenericDataStoreCall<GetTwitterTimelineResponse>(
				() =>
				{
					return DataStore.GetTwitterTimeline( _language );
				}, _callback, _scheduler );
		}

		/// <summary>
		/// Runs up to four attempts of a request. Each attempt either sends the real request or
		/// simulates a forced error, then interprets the result. Depending on the error it may
		/// reconnect, refresh the profile, stop early or back off. The caller is completed once, at
		/// the end of a frame, with either the last error or the result.
		/// </summary>
		private IEnumerator FetchGenericResponse< T >( DelegateAsyncResult< T > delegateAsyncResult, AsyncCallback _callback, IAsyncCallbackScheduler _scheduler, Action< T > delegateHandleUpdate, int _callDepth = 0 )
			where T : IExtensible
		{
			Exception error = null;
			// Counts attempts. It drives both the backoff exponent and the retry limit.
			int counter = 0;

			IAsyncDataResult< T >	asyncResult;
			do
			{
				// Sends the real request unless forcing applies. Forcing applies when the code is
				// at least 0, the count is above 0, and the call is either top-level or
				// ForceErrorDuringSync is set. For example, forcing two errors makes the first two
				// top-level attempts fail and the third reach the server.
				if ( !(_callDepth == 0 || ForceErrorDuringSync) || (ForceErrorCode < 0 || ForceErrorCount <= 0) )
				{
					asyncResult = delegateAsyncResult();
					yield return Main.Instance.StartCoroutine( WaitForCompleted( asyncResult ) );
				}
				else
				{
					asyncResult = null;
					// A forced attempt leaves asyncResult null and waits 0.1 unscaled seconds.
					// UpdateProfileUsingResponseType turns the null into the forced error.
					yield return Main.Instance.StartCoroutine( SolraDor.Utils.Timer.WaitForSecondsUnscaled(0.1f) );
				}

				Assets.Scripts.Network.Error.Error.DataStoreRetryResult dataStoreRetryResult;
				// Runs the handler, merges any returned profile and reports how the data store
				// asks to recover.
				error = UpdateProfileUsingResponseType( asyncResult, out dataStoreRetryResult, delegateHandleUpdate );

				AcierErrorException acierErrorException = error as AcierErrorException;
				if ( acierErrorException != null )
				{
					// For a connect failure, a reachability check decides whether a more specific
					// cause exists. If one is found, the loop stops at once with that cause
					// wrapped around the original error.
					if ( acierErrorException.Error.ErrorCode == ErrorCode.WESConnectFailure )
					{
						ErrorState errorState = new ErrorState();
						errorState.ErrorCode = ErrorCode.UnknownCode;
						errorState.ErrorGroup = ErrorCategory.UnknownCategory;

						yield return Main.Instance.StartCoroutine( errorState.DetermineReachabilityError( acierErrorException ) );
						// UnknownCode means no specific cause was found. The error then falls
						// through to the normal retry handling below.
						if ( errorState.ErrorCode != ErrorCode.UnknownCode )
						{
							error = new AcierErrorException( new Assets.Scripts.Network.Error.Error( errorState, -1 ), error );
							break;
						}
					}
					else if ( acierErrorException.Error.ShouldNotfiyUser )
					{
						// An error the user must see stops retrying at once. If the data store
						// asked for a profile refresh and this is a top-level call, the refresh
						// runs first. Leaving here also skips the RetryLimitReached wrapping
						// below.
						if ( dataStoreRetryResult == Assets.Scripts.Network.Error.Error.DataStoreRetryResult.UpdateProfile && _callDepth < ProfileManager.FetchResultMaxRecursionDepth )
							yield return Main.Instance.StartCoroutine( HandleDataStoreError( dataStoreRetryResult, _callDepth ) );
						// Exits the loop even on the first attempt, with the original error kept.
						break;
					}
				}
				// Any other recovery request (reconnect or profile refresh) runs before the next
				// attempt, and only at depth 0. A nested refresh therefore never starts another
				// one.
				if ( dataStoreRetryResult != Assets.Scripts.Network.Error.Error.DataStoreRetryResult.None && _callDepth < ProfileManager.FetchResultMaxRecursionDepth )
				{
					yield return Main.Instance.StartCoroutine( HandleDataStoreError( dataStoreRetryResult, _callDepth ) );
				}

				// No wait follows the fourth attempt. A successful attempt also skips the wait.
				if ( error != null && counter + 1 < ProfileManager.FetchResultMaxRetryCount ) // don't wait at last iteration
				{
					// Exponential backoff: 5·1.6^counter seconds in unscaled time, so the waits
					// are not affected by Time.timeScale.
					float waitTime = ProfileManager.RetryRequestDelay * ( float )Math.Pow( ProfileManager.RetryRequestBase, counter );
					yield return Main.Instance.StartCoroutine( Timer.WaitForSecondsUnscaled( waitTime ) );
				}

				// The loop ends on success or after the fourth failed attempt.
				counter++;
			} while ( error != null && counter < ProfileManager.FetchResultMaxRetryCount );

			// this is the point, where we stop retrying the request
			if ( error != null && counter >= ProfileManager.FetchResultMaxRetryCount )
			{
				// transform exception to signal max retries reached
				error = new AcierErrorException( new Assets.Scripts.Network.Error.Error(
                    ErrorCode.RetryLimitReached, 
                    ErrorCategory.RETRY_REQUEST,
					-1 ), error );
				// check, if there is another reason
				ErrorState errorState = new ErrorState();
				// The RetryLimitReached error is checked once more for reachability. A specific
				// cause found here is wrapped around it as the outermost error.
				errorState.ErrorCode = ErrorCode.UnknownCode;
				errorState.ErrorGroup = ErrorCategory.UnknownCategory;

				yield return Main.Instance.StartCoroutine( errorState.DetermineReachabilityError( (AcierErrorException)error ) );
				if ( errorState.ErrorCode != ErrorCode.UnknownCode )
				{
					error = new AcierErrorException( new Assets.Scripts.Network.Error.Error( errorState, -1 ), error );
				}
			}

			// wait until end of frame, then do callbacks so everything is up-to-date, also yield contract
			yield return new WaitForEndOfFrame();

			// asyncResult is null only after a forced attempt, and in that case an error is set,
			// so the null result is never read.
			copyAsyncDataResultAndShedule( asyncResult, error, _callback, _scheduler );
		}

		/// <summary>
		/// Reconnect triggers ReAuthenticate. Any other value triggers a full profile refresh one
		/// level deeper. Either way, the coroutine polls at the end of each frame until the
		/// callback has run.
		/// </summary>
		private IEnumerator HandleDataStoreError( Assets.Scripts.Network.Error.Error.DataStoreRetryResult dataStoreRetryResult, int _callDepth )
		{
			var waitForEndOfFrame = new WaitForEndOfFrame();
			// Only Reconnect leads to re-authentication. The else branch treats every other value
			// as a request for a profile refresh.
			if ( dataStoreRetryResult == Assets.Scripts.Network.Error.Error.DataStoreRetryResult.Reconnect )
			{
				bool autherizationFinished = false;

				DataStore.ReAuthenticate( _ar =>
				{
					autherizationFinished = true;
				} );

				while ( !autherizationFinished )
				{
					yield return waitForEndOfFrame;
				}
			}
			else
			{
				bool finishedProfile = false;

				// The refresh runs at _callDepth + 1. It still retries up to four times, but it
				// never starts a recovery refresh of its own.
				UpdateUserProfile( ( IAsyncResult ar ) =>
				{
					finishedProfile = true;
				}, null, _callDepth + 1 );

				while ( !finishedProfile )
				{
					yield return waitForEndOfFrame;
				}
			}
		}

		/// <summary>
		/// Builds a fresh AsyncDataResult that carries the caller's callback and scheduler, and
		/// completes it with either the error or the original response and result.
		/// </summary>
		private void copyAsyncDataResultAndShedule<T>( IAsyncDataResult<T> _originResult, Exception _error, AsyncCallback _callback, IAsyncCallbackScheduler _scheduler ) where T : IExtensible
		{
			var newResult = new AsyncDataResult<T>();
			newResult.AddScheduledCallback( new ScheduledCallback( _callback, _scheduler ) );

			// Any error replaces the result. The caller sees the failure, not a partial response.
			if ( _error != null )
				newResult.Complete( _error, true );
			else
				newResult.Complete( _originResult.OriginResponse, _originResult.Result(), null, true );

			// Without a scheduler, the callback is invoked directly here.
			if ( _scheduler == null && _callback != null )
				_callback( newResult );
		}
		
		/// <summary>
		/// Forwards the per-frame update to the data store, which must already be set.
		/// </summary>
		public	void		Update()
		{
            DataStore.Update();
		}
		
		/// <summary>
		/// Deletes all PlayerPrefs and clears LocalStorage before asking the data store, so the
		/// local data is gone whatever the data store returns.
		/// </summary>
		public bool AbandonUserProfile()
		{
            PlayerPrefs.DeleteAll();
			Singleton<LocalStorage>.Instance.Clear();

            return DataStore.AbandonUserProfile();   
		}

		/// <summary>
		/// Interprets one attempt. A null result stands for a forced error. Otherwise the optional
		/// handler receives Result(), and any userProfile in the response is merged afterwards, so
		/// handlers see the pre-merge profile. Any exception is returned instead of thrown,
		/// together with the data store's recovery hint when it is an AcierErrorException.
		/// </summary>
		private Exception UpdateProfileUsingResponseType<T>( IAsyncDataResult<T> _result, out Assets.Scripts.Network.Error.Error.DataStoreRetryResult _dataStoreRetryResult, Action< T > delegateHandleUpdate )
		{
			_dataStoreRetryResult = Assets.Scripts.Network.Error.Error.DataStoreRetryResult.None;
			try
			{
				// Each forced attempt uses up one unit of ForceErrorCount. When the count reaches
				// 0, FetchGenericResponse goes back to real requests.
				if ( _result == null )
				{
					ForceErrorCount--;
					EventDelegate.Execute( onForceExceptionChange );

					throw new AcierErrorException( new Assets.Scripts.Network.Error.Error( (ErrorCode)ForceErrorCode, (ErrorCategory)ForceErrorCategory, -1 ), null );
				}
				
				// Result() is called even without a handler, so that a failed response surfaces
				// here as an exception.
				if ( delegateHandleUpdate == null )
					_result.Result();
				else
					delegateHandleUpdate( _result.Result() );

				// A response carries a userProfile only when the server included one. Such a
				// profile goes through the full merge, the events and the timer rearm.
				if ( _result.OriginResponse != null && _result.OriginResponse.userProfile != null )
					SetUserProfile( _result.OriginResponse.userProfile );
			}
			catch ( Exception error )
			{
				// Exceptions of other types leave the recovery hint at None. They are retried with
				// backoff, but without a reconnect or profile refresh.
				AcierErrorException acierError = error as AcierErrorException;

				if(acierError != null)
				{
					_dataStoreRetryResult = acierError.Error.DataStoreResult;
				}

				return error;
			}
			return null;
		}
		
		/// <summary>
		/// Always starts at call depth 0.
		/// </summary>
		public void GetProductPricings(string[] _productIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0)
		{
			GenericDataStoreCall<ProductPricings>(() =>
			{
                return DataStore.GetProductPricings(_productIds);
            }, _callback, _scheduler, null, 0);
		}

		/// <summary>
		/// No handler is attached, so FinishReceiptValidation does not run for this purchase path.
		/// </summary>
		public void PurchaseProductFromShop(string _productId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0)
		{
			GenericDataStoreCall<VerifyReceiptResponse>(() =>
			{
                return DataStore.BuyProduct(_productId);
            }, _callback, _scheduler, null, 0);
		}

		/// <summary>
		/// Polls IsCompleted at the end of each frame until the request finishes.
		/// </summary>
		private IEnumerator WaitForCompleted( IAsyncResult _ar )
		{
			while ( !_ar.IsCompleted )
				yield return new WaitForEndOfFrame();
		}

		/// <summary>
		/// Searches only the hirelings of CurrentAssassin and returns null when no hirelingId
		/// matches.
		/// </summary>
		public HirelingAssassin GetHireling( UIAssasinId _id )
		{
			for ( int hirelingIndex = 0; hirelingIndex < CurrentAssassin.hirelingAssassins.hirelingAssassins.Length; hirelingIndex++ )
			{
				if ( CurrentAssassin.hirelingAssassins.hirelingAssassins[ hirelingIndex ].hirelingId == _id )
					return CurrentAssassin.hirelingAssassins.hirelingAssassins[ hirelingIndex ];
			}
			return null;
		}

		/// <summary>
		/// Carries the UserProfileHash from the old store to the new one. On the first call there
		/// is no old store, and the new one keeps its own hash.
		/// </summary>
		public void SetDataStore( NetworkDataStore dataStore )
		{
			if ( DataStore != null )
				dataStore.UserProfileHash = DataStore.UserProfileHash;

			DataStore = dataStore;
		}

		/// <summary>
		/// Ignores null. Otherwise it merges, fires OnProfileUpdate after the finer-grained events
		/// raised inside Merge, records the time and recomputes the refresh timer.
		/// </summary>
		private void SetUserProfile( UserProfile _usr )
		{
			if ( _usr == null ) return;
			Merge( _usr );
			// Fires for every merged profile, including partial ones.
			TriggerAction( OnProfileUpdate );
			LastUpdate = DateTime.UtcNow;

			// The timer is rearmed from the merged profile, so new module expiries or quest
			// deadlines take effect at once.
			if ( EnableUpdates )
				UpdateProfileTimers( m_profile );
		}

		/// <summary>
		/// Changes the forced-error settings only when a value differs, then notifies
		/// onForceExceptionChange. The comparison uses the raw category, so repeating a call with a
		/// negative category applies it and notifies again.
		/// </summary>
		public void ForceException( int _errorCategory, int _errorCode, int _count, bool _forceErrorDuringSync )
		{
			if ( ForceErrorCategory != _errorCategory
				|| ForceErrorCode != _errorCode
				|| ForceErrorCount != _count
				|| _forceErrorDuringSync != ForceErrorDuringSync )
			{
				// A negative category becomes UnknownCategory. For example, ForceException(−1, 42,
				// 3, false) stores UnknownCategory, code 42 and count 3 for top-level calls only.
				ForceErrorCategory = _errorCategory < 0 ? (int)ErrorCategory.UnknownCategory : _errorCategory;
				ForceErrorCode = _errorCode;
				ForceErrorCount = _count;
				ForceErrorDuringSync = _forceErrorDuringSync;

				EventDelegate.Execute( onForceExceptionChange );
			}
		}

		#endregion /* User Profile Functions */
	}
}
