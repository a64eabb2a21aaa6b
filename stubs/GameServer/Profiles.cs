// Part of the game-server stand-in: discovery, version, accounts and the profile kept for each player.
using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;

namespace GameServer
{
	public class Player
	{
		public string Identity;
		public string Password;
		public string Token;
		public UserProfile Profile;
		public readonly List<Mail> Mails = new List<Mail>();
		public readonly List<Player> Friends = new List<Player>();
		public readonly Dictionary<string, MissionToken> Missions = new Dictionary<string, MissionToken>();
		public MysteryBoxChain MysteryBoxChain;
		public InventoryElement Forged;
	}

	public partial class GameServer
	{
		/// <summary>The tracking events the client sent with its registrations and logins, in order.</summary>
		public readonly List<TrackingEvent> TrackingEvents = new List<TrackingEvent>();

		private DiscoveryServiceResponse Discovery()
		{
			return new DiscoveryServiceResponse { cdnUrl = BaseUrl, serverUrl = BaseUrl + "api", userGeoIPCountry = "", qualitySettings = m_quality, qualitySettingsName = "Default" };
		}

		/// <summary>The protocol version the server speaks; a client of another gets the protocol's refusal (needClientUpdate).</summary>
		public uint ProtocolVersion { get; set; } = (uint)AcierProtocolVersion.ACIER_PROTOCOL_VERSION_CURRENT;

		private CheckVersionResponse CheckVersion(CheckVersionRequest _request)
		{
			return new CheckVersionResponse { serverVersion = ProtocolVersion, needClientUpdate = _request.protocolVersion != ProtocolVersion };
		}

		/// <summary>A new player: the starting currency, assassin slots and inventory of the statics' globals; his first assassin, of the first class in the statics, takes a slot (the one the assassin creation's tutorial would make).</summary>
		private RegisterUserResponse Register(RegisterUserRequest _request, out Player _player)
		{
			if (string.IsNullOrEmpty(_request.username) || string.IsNullOrEmpty(_request.password))
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.ACCOUNT_CREATION_FAILED);
			if (m_byIdentity.ContainsKey(_request.username))
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.USER_ALREADY_EXISTS);
			_player = new Player { Identity = _request.username, Password = _request.password };
			_player.Profile = NewProfile();
			TrackingEvents.AddRange(_request.trackingEvents);
			m_byIdentity[_player.Identity] = _player;
			NewSession(_player);
			return new RegisterUserResponse { identity = _player.Identity };
		}

		private AuthAccountResponse Authenticate(AuthAccountRequest _request, out Player _player)
		{
			if (!m_byIdentity.TryGetValue(_request.username ?? "", out _player))
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.ACCOUNT_DOES_NOT_EXIST);
			if (_player.Password != _request.password)
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.WRONG_USERID_PASSWORD_COMBINATION);
			TrackingEvents.AddRange(_request.trackingEvents);
			NewSession(_player);
			return new AuthAccountResponse { identity = _player.Identity };
		}

		private void NewSession(Player _player)
		{
			if (_player.Token != null)
				m_byToken.Remove(_player.Token);
			_player.Token = Guid.NewGuid().ToString("N");
			m_byToken[_player.Token] = _player;
		}

		private UserProfile NewProfile()
		{
			Globals globals = m_statics.globals ?? new Globals();
			// The client's forms: "USER::<code>::<flavor>" for the id, the ten-hex-digit code with the same flavor for the hash.
			string code = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
			var profile = new UserProfile
			{
				id = "USER::" + code + "::A",
				userIdHash = code + "::A",
				userName = "",
				level = 1,
				pirate = true,
				assassins = new Assassins(),
				Inventory = new Inventory { maxSize = globals.initialInventorySize },
				resources = new Resources { resources = new[] { new Resource { type = EResourceType.SoftCurrency, amount = globals.initialSoftCurrency }, new Resource { type = EResourceType.AssassinSlot, amount = globals.initialAssassinSlots } } },
				counters = new Counters(),
				missionCollection = new MissionCollection(),
				userSettings = new UserSettings { pushNotificationSettings = Enum.GetValues(typeof(EPushNotificationGroup)).Cast<EPushNotificationGroup>().Distinct().Select(g => new PushNotificationSetting { pushNotificationGroup = g, value = true }).ToArray() }, // every notification group on
				tutorial = new Tutorial(),
				friends = new FriendProfiles(),
				entitlementInventory = new EntitlementInventory(),
				achievements = new Achievements(),
			};
			foreach (string entitlement in globals.defaultEntitlements) // a new player's (the first heroic rank's)
				Grant(profile, entitlement);
			AvatarClassDefinitions.AvatarClass first = m_statics.avatarClassDefinitions != null ? m_statics.avatarClassDefinitions.classes.FirstOrDefault() : null;
			if (first != null)
				AddAssassin(profile, first, first.heads != null ? first.heads.headGuid : "", new AssassinName { firstNameLocaId = first.defaultFirstNameLocaId, lastNameLocaId = first.defaultLastNameLocaId });
			return profile;
		}

		private ModifyProfileNameResponse ModifyName(UserProfile _profile, ModifyProfileNameRequest _request)
		{
			if (string.IsNullOrWhiteSpace(_request.username))
				throw new Fault(ErrorCategory.SERVER_USERPROFILE, ErrorCode.INVALID_PROFILENAME);
			_profile.userName = _request.username;
			return new ModifyProfileNameResponse { username = _request.username };
		}

		private static ModifyUserSettingsResponse ModifySettings(UserProfile _profile, ModifyUserSettingsRequest _request)
		{
			_profile.userSettings = new UserSettings { pushNotificationSettings = _request.pushNotificationSettings };
			return new ModifyUserSettingsResponse();
		}

		private GetResetProfileResponse ResetProfile(Player _player)
		{
			_player.Profile = NewProfile();
			_player.Mails.Clear();
			_player.Missions.Clear();
			return new GetResetProfileResponse();
		}

		private static SetTutorialStepResponse SetTutorialStep(UserProfile _profile, SetTutorialStepRequest _request)
		{
			TutorialCategory(_profile, _request.category).counter = _request.counter;
			return new SetTutorialStepResponse();
		}

		/// <summary>The category is finished, and the profile gets the entitlements the statics' mapping grants for it (what the client reads as finished).</summary>
		private SetTutorialFinishedResponse SetTutorialFinished(UserProfile _profile, SetTutorialFinishedRequest _request)
		{
			TutorialCategory(_profile, _request.category).finished = true;
			TutorialCategoryMapping.Entry mapping = m_statics.tutorialCategoryMapping?.entries.FirstOrDefault(e => e.tutorialCategory == _request.category);
			foreach (string granted in mapping != null ? mapping.grantedEntitlements : new string[0])
				Grant(_profile, granted);
			return new SetTutorialFinishedResponse();
		}

		/// <summary>A heroic rank's entitlement (the statics' heroicRankMapping) raises the profile's maxRankIdx to the highest rank held.</summary>
		private void Grant(UserProfile _profile, string _entitlement)
		{
			if (!_profile.entitlementInventory.entries.Any(e => e.gameIdGuid == _entitlement))
				_profile.entitlementInventory.entries = _profile.entitlementInventory.entries.Append(new EntitlementInventory.Entry { gameIdGuid = _entitlement }).ToArray();
			HeroicRankMapping.Entry rank = m_statics.heroicRankMapping?.entries.FirstOrDefault(e => e.entitlement == _entitlement);
			if (rank != null && rank.rankIdx > _profile.maxRankIdx)
				_profile.maxRankIdx = rank.rankIdx;
		}

		/// <summary>The entitlements of the loot templates (a story mission's reward, a bought bundle's payout).</summary>
		private void Grant(UserProfile _profile, IEnumerable<LootTemplate> _loot)
		{
			foreach (LootTemplate loot in _loot.Where(l => l.entitlementTemplate != null))
				Grant(_profile, loot.entitlementTemplate.gameIdGuid);
		}

		private static Tutorial.Category TutorialCategory(UserProfile _profile, ETutorialCategory _category)
		{
			Tutorial.Category entry = _profile.tutorial.categories.FirstOrDefault(c => c.category == _category);
			if (entry == null)
			{
				entry = new Tutorial.Category { category = _category };
				_profile.tutorial.categories = _profile.tutorial.categories.Append(entry).ToArray();
			}
			return entry;
		}

		// Resources: the amounts of the profile, paid and earned.

		private static long Amount(UserProfile _profile, EResourceType _type)
		{
			return _profile.resources.resources.Where(r => r.type == _type).Sum(r => r.amount);
		}

		/// <summary>Takes every cost or nothing: short of one, the request fails with the protocol's code.</summary>
		private static void Pay(UserProfile _profile, IEnumerable<Resource> _costs, ErrorCategory _category, ErrorCode _code)
		{
			List<Resource> costs = (_costs ?? Enumerable.Empty<Resource>()).ToList();
			if (costs.Any(c => Amount(_profile, c.type) < c.amount))
				throw new Fault(_category, _code);
			foreach (Resource cost in costs)
				Earn(_profile, cost.type, -cost.amount);
		}

		private static void Earn(UserProfile _profile, EResourceType _type, long _amount)
		{
			Resource entry = _profile.resources.resources.FirstOrDefault(r => r.type == _type);
			if (entry == null)
				_profile.resources.resources = _profile.resources.resources.Append(new Resource { type = _type, amount = _amount }).ToArray();
			else
				entry.amount += _amount;
		}

		private static void Count(UserProfile _profile, ECounterType _type, long _amount)
		{
			Counter entry = _profile.counters.counters.FirstOrDefault(c => c.ECounterTypeOrdinal == (long)_type);
			if (entry == null)
				_profile.counters.counters = _profile.counters.counters.Append(new Counter { ECounterTypeOrdinal = (long)_type, num = _amount }).ToArray();
			else
				entry.num += _amount;
		}
	}
}
