/*
 * Declares the enums that the shared protocol sends through protobuf-net, covering unlock states,
 * social networks, spawn-point and target kinds, tracking events, tutorials, window images and
 * error categories. On each member, the ProtoContract and ProtoEnum attributes give the wire name
 * and number, and every ProtoEnum Value equals that member's C# value. Some enums also hold
 * members without attributes that reuse another member's number. Two enums use distinct powers of
 * two, so their values can be combined with a bitwise OR. Nothing here runs on its own: callers
 * compare, switch on or serialize these values.
 */
namespace AcierProtocol {
  
    /// <summary>
    /// Numbering starts at 1, so default(ESkillTierPayPassiveUnlockState) is 0 and matches no
    /// member. A C# field of this type that is never assigned holds that unnamed 0, not
    /// PayUnlockedNothing.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ESkillTierPayPassiveUnlockState")]
        public enum ESkillTierPayPassiveUnlockState
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"PayUnlockedNothing", Value=1)]
            PayUnlockedNothing = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PayUnlockedPassiveOne", Value=2)]
            PayUnlockedPassiveOne = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PayUnlockedPassiveTwo", Value=3)]
            PayUnlockedPassiveTwo = 3
        }
        
  
    /// <summary>
    /// Each of the three numbers has one attributed name and two aliases. Because the aliases are
    /// equal values, comparing against any of the three names gives the same result. Turning a
    /// value back into text may produce any one of them, so code should not depend on the string
    /// form.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ESocialNetwork")]
        public enum ESocialNetwork
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Facebook", Value=1)]
            Facebook = 1,
            /// <summary>
            /// An alias takes the value of the member it names, here 1. A switch cannot list both
            /// an alias and its member, because duplicate case labels do not compile.
            /// </summary>
            FACEBOOK = Facebook,
            eFacebook = Facebook,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Weibo", Value=2)]
            Weibo = 2,
            WEIBO = Weibo,
            E_NETWORK_SINA_WEIBO = Weibo,
            
            [global::ProtoBuf.ProtoEnum(Name=@"UPlay", Value=3)]
            UPlay = 3,
            /// <summary>
            /// Both aliases equal 3, the attributed member's number, even though their spelling
            /// differs from it.
            /// </summary>
            VALDEMEX = UPlay,
            Valdemex = UPlay,
        }
        
  
    /// <summary>
    /// Every value is a different power of two, from 1 to 32768, so an OR of several kinds gives a
    /// unique bit pattern. For example, Player | Cover is 5 and EnemyGround | EnemyRoof is 130, and
    /// neither is a member. To test one kind inside such a mask, use (mask &amp; kind) != 0, since
    /// == compares the whole value. The enum has no Flags attribute, so ToString on a combined
    /// value prints the number, not member names.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ESpawnPointKind")]
        public enum ESpawnPointKind
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Player", Value=1)]
            Player = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EnemyGround", Value=2)]
            EnemyGround = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Cover", Value=4)]
            Cover = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ObjectiveLong", Value=8)]
            ObjectiveLong = 8,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Thieves", Value=16)]
            Thieves = 16,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Courtesans", Value=32)]
            Courtesans = 32,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Doctor", Value=64)]
            Doctor = 64,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EnemyRoof", Value=128)]
            EnemyRoof = 128,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ObjectiveMedium", Value=256)]
            ObjectiveMedium = 256,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Captives", Value=512)]
            Captives = 512,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Tail", Value=1024)]
            Tail = 1024,
            [global::ProtoBuf.ProtoEnum(Name=@"CivMale", Value=2048)]
            CivMale = 2048,
            [global::ProtoBuf.ProtoEnum(Name=@"CivFemale", Value=4096)]
            CivFemale = 4096,
            [global::ProtoBuf.ProtoEnum(Name=@"CivOld", Value=8192)]
            CivOld = 8192,
            [global::ProtoBuf.ProtoEnum(Name=@"Assassin", Value=16384)]
            Assassin = 16384,
            /// <summary>
            /// SubMeleePlayer is bit 15, the highest one used. A mask holding all sixteen kinds is
            /// therefore 65535, which still fits in an int.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"SubMeleePlayer", Value=32768)]
            SubMeleePlayer = 32768,
        }
        
  
    /// <summary>
    /// These are also distinct powers of two, from 1 to 16, so a mask of all five kinds is 31. A
    /// value of 0 matches no member and can only mean an empty mask.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ETemplateTargetKind")]
        public enum ETemplateTargetKind
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"Escape_ETemplateTargetKind", Value=1)]
            Escape_ETemplateTargetKind = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Mission_ETemplateTargetKind", Value=2)]
            Mission_ETemplateTargetKind = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Parkour_ETemplateTargetKind", Value=4)]
            Parkour_ETemplateTargetKind = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Stay_ETemplateTargetKind", Value=8)]
            Stay_ETemplateTargetKind = 8,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LastPosition_ETemplateTargetKind", Value=16)]
            LastPosition_ETemplateTargetKind = 16
        }
        
  
    /// <summary>
    /// Values run from 0 to 12 without gaps, so default(ETrackingEventType) is AppLaunch. An
    /// event-type field that is never assigned reads as AppLaunch, not as an unset value.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ETrackingEventType")]
        public enum ETrackingEventType
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"AppLaunch", Value=0)]
            AppLaunch = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Session", Value=1)]
            Session = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Screen", Value=2)]
            Screen = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"AssetDownload", Value=3)]
            AssetDownload = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ShopScreen", Value=4)]
            ShopScreen = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"InviteFriend", Value=5)]
            InviteFriend = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"CtaPopupResult", Value=6)]
            CtaPopupResult = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"RevivePopup", Value=7)]
            RevivePopup = 7,
            
            [global::ProtoBuf.ProtoEnum(Name=@"PushNotifications", Value=8)]
            PushNotifications = 8,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Gamepad", Value=9)]
            Gamepad = 9,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Sounds", Value=10)]
            Sounds = 10,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ShopBundles", Value=11)]
            ShopBundles = 11,
            
            [global::ProtoBuf.ProtoEnum(Name=@"EventProgression", Value=12)]
            EventProgression = 12
        }
        
  
    /// <summary>
    /// Values 3 and 4 are unused: after TutCatGuideEraSelect = 2 comes TutCatGuideShop = 5. With 15
    /// members and a highest value of 16, the numbers cannot index an array sized by the member
    /// count.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ETutorialCategory")]
        public enum ETutorialCategory
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatIntroMission", Value=0)]
            TutCatIntroMission = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatAssassinCreation", Value=1)]
            TutCatAssassinCreation = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatGuideEraSelect", Value=2)]
            TutCatGuideEraSelect = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatGuideShop", Value=5)]
            TutCatGuideShop = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs25MysteryBox", Value=6)]
            TutCatMs25MysteryBox = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs25Equip", Value=7)]
            TutCatMs25Equip = 7,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs25SkillPoints", Value=8)]
            TutCatMs25SkillPoints = 8,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs25Forge", Value=9)]
            TutCatMs25Forge = 9,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26Codex", Value=10)]
            TutCatMs26Codex = 10,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26HeroicMode", Value=11)]
            TutCatMs26HeroicMode = 11,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26Contracts", Value=12)]
            TutCatMs26Contracts = 12,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26Modules", Value=13)]
            TutCatMs26Modules = 13,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26QuestIntro", Value=14)]
            TutCatMs26QuestIntro = 14,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26QuestRewards", Value=15)]
            TutCatMs26QuestRewards = 15,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutCatMs26Hirelings", Value=16)]
            TutCatMs26Hirelings = 16
        }
        
  
    /// <summary>
    /// Values run from 0 to 5 without gaps. EnterTargetArea, at 0, is also the default for a field
    /// that is never assigned.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ETutorialTriggerType")]
        public enum ETutorialTriggerType
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"EnterTargetArea", Value=0)]
            EnterTargetArea = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LeaveTargetArea", Value=1)]
            LeaveTargetArea = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Timer", Value=2)]
            Timer = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"InCombat", Value=3)]
            InCombat = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"AlertlevelAnonymous", Value=4)]
            AlertlevelAnonymous = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"WindowImageClosed", Value=5)]
            WindowImageClosed = 5
        }
        
  
    /// <summary>
    /// Values 0 to 9 are contiguous and TutorialWelcome is the default. The next member stands
    /// apart at 20, so values 10 to 19 match no member.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"EWindowImageType")]
        public enum EWindowImageType
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialWelcome", Value=0)]
            TutorialWelcome = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialInteraction", Value=1)]
            TutorialInteraction = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialMinimap", Value=2)]
            TutorialMinimap = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialCombat", Value=3)]
            TutorialCombat = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialHaystacks", Value=4)]
            TutorialHaystacks = 4,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialDetection", Value=5)]
            TutorialDetection = 5,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialWelcome2", Value=6)]
            TutorialWelcome2 = 6,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialCombatNew", Value=7)]
            TutorialCombatNew = 7,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialCombatNew2", Value=8)]
            TutorialCombatNew2 = 8,
            
            [global::ProtoBuf.ProtoEnum(Name=@"TutorialHaystacks1", Value=9)]
            TutorialHaystacks1 = 9,
            
            /// <summary>
            /// Placed at 20, this marker lies above every real image, so a bound such as value
            /// &lt;= TutorialHaystacks1 separates real images from it.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"Invalid_EWindowImageType", Value=20)]
            Invalid_EWindowImageType = 20
        }
        
  
    /// <summary>
    /// Values fall in numeric bands: 0 to 3, then 30 and 40, then 4000 to 4019, then 5000 and 5001,
    /// then 6000, 6100 to 6102, 7000, 8000, 9000 and 9100. Declaration order does not set any
    /// value, because each member has an explicit number or follows the one before it.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ErrorCategory")]
        public enum ErrorCategory
        {
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_INTERNAL", Value=4000)]
            SERVER_INTERNAL = 4000,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_INVALID_PARAM", Value=4001)]
            SERVER_INVALID_PARAM = 4001,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_MISSION", Value=4002)]
            SERVER_MISSION = 4002,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_INVENTORY", Value=4003)]
            SERVER_INVENTORY = 4003,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_MAIL", Value=4004)]
            SERVER_MAIL = 4004,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_ASSASSIN", Value=4005)]
            SERVER_ASSASSIN = 4005,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_USERPROFILE", Value=4006)]
            SERVER_USERPROFILE = 4006,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_SESSION", Value=4007)]
            SERVER_SESSION = 4007,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_INGAME_SHOP", Value=4008)]
            SERVER_INGAME_SHOP = 4008,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_FRIENDLIST", Value=4009)]
            SERVER_FRIENDLIST = 4009,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_ACHIEVEMENT", Value=4010)]
            SERVER_ACHIEVEMENT = 4010,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_DAILY_REWARD", Value=4011)]
            SERVER_DAILY_REWARD = 4011,
            
            /// <summary>
            /// The number 4012 is skipped here, since SERVER_DAILY_REWARD is 4011 and this member
            /// is 4013.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_MYSTERY_BOX", Value=4013)]
            SERVER_MYSTERY_BOX = 4013,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_FORGE", Value=4014)]
            SERVER_FORGE = 4014,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_ENTITLEMENT", Value=4015)]
            SERVER_ENTITLEMENT = 4015,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_PROGRESSION_QUEST", Value=4016)]
            SERVER_PROGRESSION_QUEST = 4016,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_ENERGY_BAR", Value=4017)]
            SERVER_ENERGY_BAR = 4017,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_EVENTS_CHALLENGE", Value=4018)]
            SERVER_EVENTS_CHALLENGE = 4018,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_LEADER_BOARDS", Value=4019)]
            SERVER_LEADER_BOARDS = 4019,
            
            /// <summary>
            /// Although it is declared after the 4000 band, UnknownCategory is 0, which makes it
            /// default(ErrorCategory).
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"UnknownCategory", Value=0)]
            UnknownCategory = 0,
            
            [global::ProtoBuf.ProtoEnum(Name=@"GeneralCategory", Value=1)]
            GeneralCategory = 1,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Availability", Value=2)]
            Availability = 2,
            
            [global::ProtoBuf.ProtoEnum(Name=@"Reachability", Value=3)]
            Reachability = 3,
            
            [global::ProtoBuf.ProtoEnum(Name=@"VallaraServices", Value=30)]
            VallaraServices = 30,
            
            [global::ProtoBuf.ProtoEnum(Name=@"WebStatusException", Value=40)]
            WebStatusException = 40,
            
            [global::ProtoBuf.ProtoEnum(Name=@"CLIENT_HC_SHOP", Value=5000)]
            CLIENT_HC_SHOP = 5000,
            
            [global::ProtoBuf.ProtoEnum(Name=@"SERVER_HC_SHOP", Value=5001)]
            SERVER_HC_SHOP = 5001,
            
            [global::ProtoBuf.ProtoEnum(Name=@"AcierStartupErrors", Value=6000)]
            AcierStartupErrors = 6000,
            
            [global::ProtoBuf.ProtoEnum(Name=@"UPLAY", Value=7000)]
            UPLAY = 7000,
            
            /// <summary>
            /// The member at 8000 shares its name with an ESocialNetwork alias whose value is 1.
            /// The two enums are separate types, so casting one to the other by number does not map
            /// between these names.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name=@"FACEBOOK", Value=8000)]
            FACEBOOK = 8000,
            
            [global::ProtoBuf.ProtoEnum(Name=@"ADCOLONY", Value=9000)]
            ADCOLONY = 9000,
            
            [global::ProtoBuf.ProtoEnum(Name=@"LICENSE_CHECK", Value=9100)]
            LICENSE_CHECK = 9100,
            // The names the game code uses for categories of its own side.
            ErrorAcierClient = GeneralCategory,	// the client's own errors at start: the plain popup, whose OK runs the boot again
            /// <summary>
            /// Together with the alias above, this equals GeneralCategory, 1. A received 1 cannot
            /// be told apart by the enum alone, and a switch can use only one of these three names
            /// as a case label.
            /// </summary>
            BundleError = GeneralCategory,	// a bundle's download, CRC or disk space failed: the plain popup, whose OK downloads again
            /// <summary>
            /// RETRY_REQUEST fixes the value 6100. Each later member without an initializer takes
            /// the previous value plus one, so ERROR_CATEGORY_MQTT is 6101 and
            /// ERROR_CATEGORY_DATASTORE is 6102. Inserting a member between them would shift those
            /// later numbers.
            /// </summary>
            RETRY_REQUEST = 6100,
            ERROR_CATEGORY_MQTT,
            /// <summary>
            /// As the last member, at 6102, it means any member added after it without an explicit
            /// number would become 6103.
            /// </summary>
            ERROR_CATEGORY_DATASTORE,
        }
}
