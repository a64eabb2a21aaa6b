/*
 * Looks up a fixed set of audio identifiers in the game database, where each one is keyed by a
 * GUID string, and stores the results as public readonly GameID fields. The constructor reads the
 * database object once from Main.SafeGameDb into a local. It then calls FindGameIdFromGuid 233
 * times, once per field, and assigns each result to the field of the matching name. Because the
 * fields are readonly, those constructor assignments are the only writes. Whatever each lookup
 * returned at construction is what every reader of that instance sees from then on, so callers
 * read a field instead of repeating a lookup.
 */
using SolraDor.Utils;
using Database;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Has only a constructor and fields, with no method that reloads or changes them. Each
    /// instance therefore keeps the GameIDs it resolved when it was built for as long as it exists.
    /// Changing a sound's identity means editing a GUID string here and building a new instance.
    /// </summary>
    public class AudioGameIds : Singleton<AudioGameIds>
    {
        /// <summary>
        /// Does all its work in one straight pass, with no branch, loop or check: 233 lookups in a
        /// fixed order, each feeding one field. The constructor is public, so any code may call it
        /// directly. Each call runs every lookup again against whatever Main.SafeGameDb yields at
        /// that moment and produces an independent set of fields.
        /// </summary>
        public AudioGameIds()
        {
            // Main.SafeGameDb is read once and kept in this local. All 233 lookups below therefore
            // go to one GameDB object, even if the property would yield a different one partway
            // through. The property getter also runs once rather than once per line.
            GameDB db = Main.SafeGameDb;

            // Every line below has the same shape: a GUID string literal with the inline
            // guidFromLiveId comment, passed to FindGameIdFromGuid, with the result stored in the
            // field whose name appears on the left. Adding a sound takes one line here and one
            // readonly declaration below. A declared field with no line here keeps GameID's
            // default value, since C# lets a readonly field be set only in its initializer or a
            // constructor.
            ac_mus_generic_player_die = db.FindGameIdFromGuid("1babf511-5830-43c6-9bda-97e0bcf096e1" /*guidFromLiveId*/);
            // The fields named ac_env_italy_ combine a place with a trailing weather or time word,
            // such as this sunny entry and ac_env_italy_firenze_santa_croce_stormy further down.
            // Each variant is a separate field with its own GUID. A new variant for an existing
            // place therefore needs a new assignment and declaration, not a parameter.
            ac_env_italy_firenze_santa_croce_sunny = db.FindGameIdFromGuid("325c4001-4dd0-468d-9c05-866378f77fcf" /*guidFromLiveId*/);
            ac_sfx_ui_state_change_alert = db.FindGameIdFromGuid("5bda0247-a59c-416d-b471-0d2296769568" /*guidFromLiveId*/);
            // The daily reward sounds are spread over several spellings. There is this accept
            // entry and the stack_start and stack_stop pair. ac_sfx_ui_dailyrewards_claim has an
            // extra s, and ac_ui_sfx_dailyreward_reveal puts ui before sfx. A text search for a
            // single spelling will not find all of them.
            ac_sfx_ui_dailyreward_accept = db.FindGameIdFromGuid("adfcaa6f-3596-4a02-95b1-dc669a443b00" /*guidFromLiveId*/);
            ac_sfx_ui_glyth_highlight = db.FindGameIdFromGuid("1fb9196a-03f6-459e-a73e-69bdec203352" /*guidFromLiveId*/);
            ac_sfx_ability_sandstorm_throwsand = db.FindGameIdFromGuid("a84764c3-e20a-46c3-ae11-744ed136d789" /*guidFromLiveId*/);
            ac_sfx_ui_cta_popup = db.FindGameIdFromGuid("e7b37777-4f0d-453c-a36e-fe03e6e29a97" /*guidFromLiveId*/);
            // Like ac_ability_fanofknives_throw and the two ac_hand_ fields, this name has no sfx
            // segment. Any tooling or search that selects fields by the ac_sfx_ prefix leaves
            // these four out.
            ac_wpn_whoosh_360_attack = db.FindGameIdFromGuid("fb27f12e-0ccd-4663-9027-6f83a81016f3" /*guidFromLiveId*/);
            ac_sfx_ui_decrypt_reset = db.FindGameIdFromGuid("a359047c-6ad9-43d3-8177-4fd45386cefa" /*guidFromLiveId*/);
            ac_sfx_anim_character_movement_creak = db.FindGameIdFromGuid("ab37c422-fa54-4d55-ac21-dcffbeeb0c45" /*guidFromLiveId*/);
            ac_ability_fanofknives_throw = db.FindGameIdFromGuid("2ca012c0-fd08-43a1-87bb-320336fca47b" /*guidFromLiveId*/);
            // One of five reward colour fields, along with orange, purple, green and blue, which
            // appear scattered further down. The class offers no array or lookup by colour, so
            // code choosing a colour must name the field itself. A sixth colour needs its own
            // assignment and declaration.
            ac_sfx_mysterybox_reward_grey = db.FindGameIdFromGuid("d1df35ec-dbc2-4f36-a224-84a2f6610a3a" /*guidFromLiveId*/);
            // Arrows have only two impact entries, body here and armour a few lines down. The
            // knife, sword and blunt weapons have five surfaces each, so an arrow hitting a sword,
            // knife or blunt surface has no field of its own in this class.
            ac_sfx_wpn_arrow_impact_body = db.FindGameIdFromGuid("ffcead16-4bcd-4200-9668-56e0b1ebab31" /*guidFromLiveId*/);
            // The bomb-related fields are ac_sfx_wpn_bomb_sticky, bomb_fuse_lp, bomb_splinter,
            // bomb_tripwire_set and bomb_tripwire_ticktock. Cherrybomb and smokebomb use their own
            // name stems, and smokebomb has impact, explode and smoke entries. Each is an
            // independent lookup, so nothing ties, for example, the tripwire set and ticktock
            // sounds together except their names.
            ac_sfx_wpn_bomb_sticky = db.FindGameIdFromGuid("13e475c5-01e9-4215-9fb1-3aecce09b712" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_backcancel = db.FindGameIdFromGuid("511fd194-65dd-4dc4-b908-f53394337ca6" /*guidFromLiveId*/);
            // The first of 25 melee impact fields. They form a complete grid with five rows,
            // sword_slash, sword_stab, knife_slash, knife_stab and blunt, each crossed with the
            // same five surfaces: body, armour, sword, knife and blunt. A knife slash landing on
            // armour, for example, maps to ac_sfx_wpn_knife_slash_impact_armour. The grid's
            // entries are interleaved with unrelated ones, so when adding a weapon row check that
            // all five surfaces appear.
            ac_sfx_wpn_knife_slash_impact_body = db.FindGameIdFromGuid("77ef6dea-2a9e-4aaf-9863-d52f34e34cdd" /*guidFromLiveId*/);
            ac_sfx_ui_generic_refresh = db.FindGameIdFromGuid("7a1f87a6-eb35-44d6-8f47-edfc0382395d" /*guidFromLiveId*/);
            // The player voice entries are this hitground one, plus takehit, die and attack
            // further down. The enemy side has takehit, attack and die but no hitground. Code
            // reacting to the same event for either side cannot rely on a matching field existing
            // for both.
            ac_vo_player_hitground = db.FindGameIdFromGuid("172390bd-1d52-4833-ae4f-6b76b4279e1f" /*guidFromLiveId*/);
            ac_sfx_wpn_cherrybomb_effect = db.FindGameIdFromGuid("f9644ace-ae2c-4482-826d-ad3245982480" /*guidFromLiveId*/);
            ac_sfx_wpn_punch_heavy = db.FindGameIdFromGuid("988e1f0c-425a-409a-a65e-934ca12aeda7" /*guidFromLiveId*/);
            ac_sfx_wpn_arrow_impact_armour = db.FindGameIdFromGuid("3801ed0f-ae80-4f9d-b8e1-97b43fbff4ea" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_reward_popup = db.FindGameIdFromGuid("805f9df6-4381-4d71-a2eb-3c625744d0f6" /*guidFromLiveId*/);
            ac_sfx_slowmotion_start = db.FindGameIdFromGuid("f1f8e8d5-0475-4c3c-9310-1b3fec8f4be6" /*guidFromLiveId*/);
            // The _01 is part of the name, as in ac_mus_title_01 and ac_sfx_env_fire_01_lp. None
            // of these three has a _02 counterpart in this class, so the number does not index a
            // set that code could step through. The only numbered pair is
            // ac_sfx_ability_fx_foley_01 and the foley_02 twinkle entries.
            ac_mus_italy_combat_01 = db.FindGameIdFromGuid("90678f9d-f52b-48f7-8b9d-b0b5043cf4de" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_open = db.FindGameIdFromGuid("0ee64efb-8e5c-47c6-bf9d-4bb44fbe9419" /*guidFromLiveId*/);
            ac_sfx_ui_social_email_send = db.FindGameIdFromGuid("fb536beb-dff4-4e1e-aaf0-577e0d9b8c69" /*guidFromLiveId*/);
            ac_sfx_ui_doctor_healed = db.FindGameIdFromGuid("48eda660-4bce-4079-b8a0-bcca2797aa5f" /*guidFromLiveId*/);
            ac_sfx_body_enter_hay = db.FindGameIdFromGuid("87b27236-b6a1-4c78-a4e2-ba578e1289fb" /*guidFromLiveId*/);
            ac_sfx_ui_moduleoverride = db.FindGameIdFromGuid("0e019083-ef71-4fff-a867-5467207918d3" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_slash_impact_body = db.FindGameIdFromGuid("c6ebbe28-b4bd-4eb6-9ff8-769e91fa34b8" /*guidFromLiveId*/);
            ac_sfx_anim_pigeon_wing_flee = db.FindGameIdFromGuid("e70002ad-9e2e-4c95-92de-bb712442f071" /*guidFromLiveId*/);
            ac_sfx_mysterybox_reward_orange = db.FindGameIdFromGuid("22fde3ab-c565-4e49-98b5-e6bddbf905f9" /*guidFromLiveId*/);
            // Names ending in _lp or _loop hold the same GameID type as one-shot names. Nothing in
            // this class marks an entry as looping, so any such distinction comes only from the
            // name text.
            ac_sfx_eaglevision_chest_vfx_lp = db.FindGameIdFromGuid("dfb968b8-439e-42c5-9322-283a33c138fc" /*guidFromLiveId*/);
            ac_sfx_ui_currency_increase_loop = db.FindGameIdFromGuid("f9e1001d-cc06-4146-a19a-5671071db2b2" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_impact_knife = db.FindGameIdFromGuid("9e904a5e-36be-4966-9e62-4f4d431e1097" /*guidFromLiveId*/);
            ac_mus_title_01 = db.FindGameIdFromGuid("d800400c-6e05-46b4-b5ff-cfe31c55d699" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_storymission = db.FindGameIdFromGuid("01acc26f-fa60-4311-82fb-0254061ef40e" /*guidFromLiveId*/);
            ac_env_italy_forlie_dusk = db.FindGameIdFromGuid("77076fb9-72a4-4f54-8533-e8786f0176bb" /*guidFromLiveId*/);
            // Paired with ac_sfx_wpn_assassin_blade_out further down. Each direction is a separate
            // lookup with its own GUID, so if the two strings were swapped, each field would hold
            // the other's GameID and nothing here would catch it.
            ac_sfx_wpn_assassin_blade_in = db.FindGameIdFromGuid("19df786e-00f0-4dd5-b20b-af6f322441e1" /*guidFromLiveId*/);
            ac_mus_generic_mission_complete = db.FindGameIdFromGuid("4d9c06fe-0404-4001-a063-e95606764d85" /*guidFromLiveId*/);
            // The footstep entries cover two surfaces with the same six gaits each: ground and
            // rooftop, each with walk, run, sprint, crouch, slide and stop. That makes 12 fields,
            // plus a single ac_sfx_step_bush_crouch. A bush surface has no walk, run, sprint,
            // slide or stop entry, so code picking a field by surface and gait has only crouch to
            // use there.
            ac_sfx_step_rooftop_run = db.FindGameIdFromGuid("8195cd7b-8558-4d4b-bd0a-19290c05d076" /*guidFromLiveId*/);
            ac_sfx_ui_generic_delete = db.FindGameIdFromGuid("9647793b-f854-44e9-b14d-6318924434aa" /*guidFromLiveId*/);
            ac_env_italy_firenze_palazzo_day = db.FindGameIdFromGuid("be941c80-e5dd-491e-8bb4-eea7bac069bf" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_stab_impact_knife = db.FindGameIdFromGuid("a79bd2e8-1296-4fa8-8ca3-4d59a4e9f124" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_slash_impact_blunt = db.FindGameIdFromGuid("42ee65d2-9288-47cf-bd7e-481a2c511274" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_stab_impact_body = db.FindGameIdFromGuid("1941a8d2-f35b-4e4f-ae84-3b80e8822e27" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_stab_impact_sword = db.FindGameIdFromGuid("f9da39b2-6434-46f7-adca-5e9e82d15868" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_stab_impact_sword = db.FindGameIdFromGuid("6f44c8f2-1fbd-4184-9292-1685c93ec57a" /*guidFromLiveId*/);
            ac_sfx_wpn_smokebomb_impact = db.FindGameIdFromGuid("40fbc614-c3ae-4790-8a58-c7ee9fb9befe" /*guidFromLiveId*/);
            ac_sfx_anim_paper_handover = db.FindGameIdFromGuid("958e192c-c7ad-4b00-b89d-ca8bb13b0b7f" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_slash_impact_knife = db.FindGameIdFromGuid("7ea29aca-907f-4043-9aac-a947b3365a3f" /*guidFromLiveId*/);
            ac_env_italy_rome_sant_angelo_overcast = db.FindGameIdFromGuid("4dab15a5-2eb1-4d24-ae30-0a0a36e7e55a" /*guidFromLiveId*/);
            // One of two walla entries; the other, ac_sfx_walla_coughing, is assigned further
            // down. Both are plain lookups like the rest, with no grouping beyond the shared name
            // stem.
            ac_sfx_walla_panic = db.FindGameIdFromGuid("778ac7a9-2e3d-4188-8d1d-2c9c8f73c825" /*guidFromLiveId*/);
            // The animus entries use several stems: ac_env_animus_tutorial_lp, ac_env_animus_lp,
            // ac_sfx_animus_tutorial_item_appear, ac_sfx_animus_tutorial_ground_appear,
            // ac_sfx_ui_animusbar_unlock and ac_sfx_ui_animus_transition. Searching for animus
            // finds all six, but a prefix search on ac_env_ or ac_sfx_ui_ finds only part of the
            // set.
            ac_env_animus_tutorial_lp = db.FindGameIdFromGuid("a254de81-761d-495e-8eda-14e74718769a" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_slash_impact_blunt = db.FindGameIdFromGuid("c1cd9864-1be5-4a83-9519-ef92b0e80c08" /*guidFromLiveId*/);
            ac_sfx_wpn_bomb_fuse_lp = db.FindGameIdFromGuid("c6b197a6-74ee-4751-a8a3-d5dc6ec4c7fc" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_blueprints = db.FindGameIdFromGuid("1f763c97-7b05-43ca-be02-7fa02ac64352" /*guidFromLiveId*/);
            ac_sfx_anim_paper_takeout = db.FindGameIdFromGuid("58bd9821-99ea-4e95-bc3e-5556190b440f" /*guidFromLiveId*/);
            ac_mus_italy_generic_levelstart_camerapan = db.FindGameIdFromGuid("117e4418-e9a7-4bea-801e-d7166c0ff5b2" /*guidFromLiveId*/);
            // Three decrypt entries share no common prefix: ac_sfx_ui_menu_decrypt here,
            // ac_sfx_ui_menu_decrypt_upgrade and ac_sfx_ui_decrypt_reset. The last one drops the
            // menu segment, so a search for ac_sfx_ui_menu_decrypt misses it.
            ac_sfx_ui_menu_decrypt = db.FindGameIdFromGuid("6e98d3cb-2db8-40f0-b71e-4f5a4c029e5a" /*guidFromLiveId*/);
            ac_sfx_mysterybox_lock = db.FindGameIdFromGuid("1cc5dfe7-c1df-4321-bbb6-be08bdc69816" /*guidFromLiveId*/);
            ac_sfx_wpn_smokebomb_explode = db.FindGameIdFromGuid("48c76ca9-a96f-46cb-8a72-1e2ffc639e47" /*guidFromLiveId*/);
            ac_sfx_step_rooftop_sprint = db.FindGameIdFromGuid("05783205-d721-45be-813e-e4bc9a19a462" /*guidFromLiveId*/);
            // Male and female collision grunts are separate fields, with
            // ac_vo_npc_female_collision_grunt further down. Code that plays a grunt must pick one
            // of the two by name, because the class holds no mapping from a character's gender to
            // a field.
            ac_vo_npc_male_collision_grunt = db.FindGameIdFromGuid("b3c4c233-68cc-4bb7-be16-6b71bb19817d" /*guidFromLiveId*/);
            ac_vo_monks_singing = db.FindGameIdFromGuid("a8ff9c6d-265d-471f-96e8-b47f0107d872" /*guidFromLiveId*/);
            ac_sfx_mysterybox_open = db.FindGameIdFromGuid("39b4ebb3-374d-4b60-b5fe-00eff640f92f" /*guidFromLiveId*/);
            // Pairs with ac_sfx_wpn_sword_unsheath further down, much as blade_in pairs with
            // blade_out. Each half resolves independently, so a GUID change on one half leaves the
            // other untouched.
            ac_sfx_wpn_sword_sheath = db.FindGameIdFromGuid("f810ded3-45c0-4fd5-a5e7-b899b47afe99" /*guidFromLiveId*/);
            ac_sfx_mysterybox_unlockfinalreward = db.FindGameIdFromGuid("1e436fff-79c1-47c8-ac30-5a2c8704b8df" /*guidFromLiveId*/);
            ac_sfx_ability_thunder = db.FindGameIdFromGuid("aab7126c-d7c1-4abb-b204-e5caf4188873" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_impact_sword = db.FindGameIdFromGuid("e0e68f52-d4e3-47ec-9e0e-dc8eb20998a8" /*guidFromLiveId*/);
            ac_mus_parcour_run = db.FindGameIdFromGuid("ae39b4d3-9100-4705-be7f-8192d0efdde1" /*guidFromLiveId*/);
            ac_sfx_ui_mission_update = db.FindGameIdFromGuid("2cdedc82-10c7-4d31-be83-9deb276f75c5" /*guidFromLiveId*/);
            ac_sfx_treasurechest_open = db.FindGameIdFromGuid("5555a792-c309-4824-aae3-777cf61c8392" /*guidFromLiveId*/);
            ac_sfx_ui_training_complete = db.FindGameIdFromGuid("e23c8efb-f8a4-47c5-83c1-4559ae578cd5" /*guidFromLiveId*/);
            ac_vo_enemy_takehit = db.FindGameIdFromGuid("13aaa1da-0d0f-4901-8687-e576c0ee7b75" /*guidFromLiveId*/);
            ac_sfx_wpn_bomb_splinter = db.FindGameIdFromGuid("e6d9d0eb-169c-43a2-9648-042338a8267f" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_whoosh = db.FindGameIdFromGuid("3b602a25-7355-414d-8cd8-968367e9159d" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_weapon = db.FindGameIdFromGuid("7501f9b3-03e4-47a3-ae81-780b120171d0" /*guidFromLiveId*/);
            ac_sfx_env_fire_01_lp = db.FindGameIdFromGuid("eae38d39-f9df-48c5-8f56-9303984417bd" /*guidFromLiveId*/);
            ac_sfx_ui_wounded = db.FindGameIdFromGuid("1a73db4b-8047-4550-ac54-be1e25b26f2f" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_insignia = db.FindGameIdFromGuid("93b966f0-73b2-4f76-9968-205f1c817384" /*guidFromLiveId*/);
            ac_mus_loading = db.FindGameIdFromGuid("339110cb-fe34-4b16-80b1-5dc9380f13e1" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_cloth = db.FindGameIdFromGuid("a86dacf9-0816-4ef5-97d1-86a66af7fa85" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_slash_impact_armour = db.FindGameIdFromGuid("f7e9c694-ca53-4872-b1ba-6ec7503c8ab8" /*guidFromLiveId*/);
            ac_sfx_ui_generic_flash = db.FindGameIdFromGuid("ecb2ba28-bf79-4055-8504-d0bea86a2bd4" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_item = db.FindGameIdFromGuid("ceb3da16-40bf-433e-8a0f-351157ba6072" /*guidFromLiveId*/);
            ac_env_italy_rome_colosseum_foggy = db.FindGameIdFromGuid("fca32bf2-98eb-4cd8-87ff-42768400c3a9" /*guidFromLiveId*/);
            ac_sfx_ability_fx_foley_02_twinkle_lp = db.FindGameIdFromGuid("e7f5a44b-8be4-4cc2-8f77-2d13f3d58593" /*guidFromLiveId*/);
            ac_sfx_ui_skillwheel_hitwheel = db.FindGameIdFromGuid("e85ae8d6-4fae-45f3-96ae-2b94fea0d9b0" /*guidFromLiveId*/);
            ac_sfx_wpn_dagger_throw = db.FindGameIdFromGuid("7a2aa260-3e1c-4106-8b3f-b85bea77e985" /*guidFromLiveId*/);
            ac_sfx_wpn_assassin_blade_out = db.FindGameIdFromGuid("74e827c3-57f6-4eb9-a5f7-05d947483d17" /*guidFromLiveId*/);
            ac_sfx_ui_mission_crossedout = db.FindGameIdFromGuid("39498c3e-f596-4e34-89b2-0483f3f5bc14" /*guidFromLiveId*/);
            ac_vo_assassin_stealth_kill = db.FindGameIdFromGuid("1d9ee0b0-b36a-4fd5-8841-43c0b77ddf91" /*guidFromLiveId*/);
            ac_vo_enemy_attack = db.FindGameIdFromGuid("8dcdf23b-7c78-418d-a7e5-8256d36df9b7" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_whoosh_small = db.FindGameIdFromGuid("80f878fe-7865-442a-8021-dee48ed808fc" /*guidFromLiveId*/);
            ac_sfx_ability_sweetmusic_whistle = db.FindGameIdFromGuid("5f984ba5-0fd8-4803-b207-b9f35c843081" /*guidFromLiveId*/);
            ac_hand_push_body = db.FindGameIdFromGuid("778d2f17-31b8-4597-99e5-28ef72d47dd6" /*guidFromLiveId*/);
            // Paired with ac_sfx_ui_unpause further down. The two are separate GameIDs, so pausing
            // and resuming can be given different sounds by changing one GUID string without
            // touching the other.
            ac_sfx_ui_pause = db.FindGameIdFromGuid("978f9721-cfdd-450d-982f-5f523aae66c3" /*guidFromLiveId*/);
            ac_sfx_ability_distraction_coins = db.FindGameIdFromGuid("e408ca0b-e9f4-4930-83f6-a767039c0009" /*guidFromLiveId*/);
            ac_sfx_ability_jackinthebox_bell_lp = db.FindGameIdFromGuid("157c2af7-7fc4-4474-9d13-18f152956a1c" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_level_up = db.FindGameIdFromGuid("0b323780-fb42-44b8-876c-283e0c5f9e10" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_whoosh = db.FindGameIdFromGuid("3ad427e6-344e-49b7-909b-a88fa9b4ccf2" /*guidFromLiveId*/);
            ac_mus_escort_underattack = db.FindGameIdFromGuid("5b48cfdf-b3a4-4bbe-be63-c201c67de42a" /*guidFromLiveId*/);
            ac_sfx_step_ground_walk = db.FindGameIdFromGuid("ba016345-6b65-441b-92b9-83dd91657b5f" /*guidFromLiveId*/);
            ac_sfx_anim_character_movement_rub = db.FindGameIdFromGuid("efca308e-21d1-4ca1-90b8-7b2108c67dbb" /*guidFromLiveId*/);
            ac_sfx_body_exit_hay = db.FindGameIdFromGuid("27457df5-aacb-4c86-b029-0b56d1d7adc1" /*guidFromLiveId*/);
            ac_env_river_fastflowing_lp = db.FindGameIdFromGuid("06fc802e-bc22-42a6-9a65-d1731a44f3c9" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_impact_blunt = db.FindGameIdFromGuid("66525cec-5bb0-46ea-b33b-b5863e0f3ab6" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_armour = db.FindGameIdFromGuid("11f4941f-08d1-452d-8027-55d92786ab99" /*guidFromLiveId*/);
            ac_sfx_ui_generic_claim = db.FindGameIdFromGuid("ea8e6a36-0ea4-4749-8a0c-7e279589098b" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_slash_impact_armour = db.FindGameIdFromGuid("5fd01d45-681f-4d92-8906-12764cee051e" /*guidFromLiveId*/);
            ac_vo_npc_female_collision_grunt = db.FindGameIdFromGuid("a423ab12-ff1f-4bde-90a7-7ae41fe98d10" /*guidFromLiveId*/);
            ac_sfx_anim_character_drinking_gulp = db.FindGameIdFromGuid("9fb91735-77ea-48bd-a825-0894c25c8111" /*guidFromLiveId*/);
            ac_sfx_walla_coughing = db.FindGameIdFromGuid("66a8264e-5c85-4e38-b078-3bfcf4856d3b" /*guidFromLiveId*/);
            ac_env_italy_monteriggioni_day = db.FindGameIdFromGuid("142c6521-9518-4ada-97d4-c577404f93ce" /*guidFromLiveId*/);
            ac_sfx_anim_pigeon_coo = db.FindGameIdFromGuid("3b1fcdaa-d119-4252-b247-fe091a497754" /*guidFromLiveId*/);
            ac_sfx_ui_unpause = db.FindGameIdFromGuid("838c0d12-c80b-4f7c-bd07-51c7be4671b5" /*guidFromLiveId*/);
            ac_sfx_mysterybox_close = db.FindGameIdFromGuid("f02c63a3-6e0e-41cf-8c65-611cea5d967e" /*guidFromLiveId*/);
            ac_env_italy_firenze_palazzo_night = db.FindGameIdFromGuid("21d3e270-55d0-46ab-a0b7-c89c27d1d63a" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_ui_impact = db.FindGameIdFromGuid("12767204-0c8a-482f-bd8a-aac50be42e86" /*guidFromLiveId*/);
            ac_sfx_ui_currency_purchase = db.FindGameIdFromGuid("e213558c-2e37-4e07-8bd0-c1be2326ade5" /*guidFromLiveId*/);
            ac_vo_enemy_die = db.FindGameIdFromGuid("b69b4eed-a379-47ea-8edb-f50094ff80aa" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_currency_gained = db.FindGameIdFromGuid("9fe05937-8bc3-4708-ad80-ef51c36785a1" /*guidFromLiveId*/);
            ac_sfx_ui_mission_info_open = db.FindGameIdFromGuid("01a4c27a-2996-49af-be6e-a5df5ebc45fc" /*guidFromLiveId*/);
            ac_sfx_ui_missionreward_score_loop = db.FindGameIdFromGuid("943bab08-06ca-4499-b7fa-76968c35286d" /*guidFromLiveId*/);
            // The _noducking variant further down is a second field with its own GUID, not a flag
            // on this one. Whatever separates the two lives in whatever each GUID refers to in the
            // database, not in this class.
            ac_sfx_ui_tutorial_eaglescream = db.FindGameIdFromGuid("03444b21-5ad7-44d0-970b-f8791d4ba15e" /*guidFromLiveId*/);
            ac_sfx_ui_prompt_general_info = db.FindGameIdFromGuid("108e069b-3bee-40aa-97f1-f6a5561dff07" /*guidFromLiveId*/);
            ac_env_italy_monteriggioni_night = db.FindGameIdFromGuid("ccb374f7-766c-4158-abdb-85c08a2306c6" /*guidFromLiveId*/);
            ac_sfx_step_rooftop_walk = db.FindGameIdFromGuid("0f9903eb-693c-4619-8402-8df0d79cf480" /*guidFromLiveId*/);
            ac_sfx_ui_dailyreward_stack_stop = db.FindGameIdFromGuid("27dea82e-3d69-4a45-9275-8a0b5627f910" /*guidFromLiveId*/);
            // Two skill wheel entries: screen_enter here and hitwheel, assigned earlier. Both go
            // through the same lookup as every other line and share nothing beyond the name stem.
            ac_sfx_ui_skillwheel_screen_enter = db.FindGameIdFromGuid("52bc5121-e8b6-4dd4-b42a-748b39a1a24b" /*guidFromLiveId*/);
            ac_vo_player_takehit = db.FindGameIdFromGuid("7ff03d88-4bf7-40c6-88ea-f20cb3b381f4" /*guidFromLiveId*/);
            // The menu_global set is accept, backcancel, navigate, deny, plus, minus, buy,
            // subaccept, whoosh_small and whoosh_Large. Ten related entries spread over the list,
            // each resolved on its own.
            ac_sfx_ui_menu_global_accept = db.FindGameIdFromGuid("beb7ddcd-f2c7-4dd6-bbe2-01eae69c6bd6" /*guidFromLiveId*/);
            ac_env_italy_forlie_siege = db.FindGameIdFromGuid("5f4bb65f-c404-4068-8a2f-f6ab513ee91e" /*guidFromLiveId*/);
            // Paired with ac_sfx_ability_unblend further down; as with every pair here, each name
            // is its own lookup with its own GUID.
            ac_sfx_ability_blend = db.FindGameIdFromGuid("088f45cf-dc66-4140-975b-0ef2988f0fa4" /*guidFromLiveId*/);
            ac_sfx_step_ground_slide = db.FindGameIdFromGuid("8f6ca410-a265-4b9d-8881-dd6797086cdc" /*guidFromLiveId*/);
            ac_sfx_ui_forge = db.FindGameIdFromGuid("af628a4e-e6f5-4e4c-94b5-bfdf785c0cd4" /*guidFromLiveId*/);
            ac_sfx_ui_bf_inventory_equip_piratestuff = db.FindGameIdFromGuid("a494c352-42ab-49d0-9572-184fbd643c12" /*guidFromLiveId*/);
            ac_sfx_ui_tutorial_flashprompt = db.FindGameIdFromGuid("729d537d-de87-4cb5-8f16-aa1c0505c183" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_navigate = db.FindGameIdFromGuid("eb7c6368-10f8-48fe-9a7b-c1509001ab56" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_deny = db.FindGameIdFromGuid("ab34b873-f7ea-4183-a53a-2220563b58fa" /*guidFromLiveId*/);
            ac_hand_grasp_stone = db.FindGameIdFromGuid("8ac86f5c-11c5-4276-a00b-a7cb38f41588" /*guidFromLiveId*/);
            ac_sfx_mysterybox_reward_purple = db.FindGameIdFromGuid("59e49b04-9d68-4794-80d4-791602b8ffcb" /*guidFromLiveId*/);
            ac_sfx_step_rooftop_slide = db.FindGameIdFromGuid("b4de58ed-5ba2-4333-92d4-f3fce7b93ee3" /*guidFromLiveId*/);
            ac_sfx_ability_anim_pickupsand = db.FindGameIdFromGuid("e8c839c8-4b21-4cd3-9a0c-de60f8d85a1e" /*guidFromLiveId*/);
            ac_env_animus_lp = db.FindGameIdFromGuid("69effe13-5718-464f-805f-a248dab73b99" /*guidFromLiveId*/);
            ac_sfx_step_ground_crouch = db.FindGameIdFromGuid("b61516e3-2a31-41ed-aa61-67b565b851de" /*guidFromLiveId*/);
            ac_sfx_ability_fx_foley_02_twinkle_fade = db.FindGameIdFromGuid("4c199523-538d-4792-8f08-6d059cdbdc9d" /*guidFromLiveId*/);
            ac_sfx_ui_mission_info_close = db.FindGameIdFromGuid("854772c0-def7-40fc-8e8a-39212798b662" /*guidFromLiveId*/);
            ac_sfx_ui_animusbar_unlock = db.FindGameIdFromGuid("59b6ff62-b308-4a91-8cc4-d7c016d11f6c" /*guidFromLiveId*/);
            ac_sfx_ui_dailyreward_stack_start = db.FindGameIdFromGuid("2b262600-bae1-423c-9172-9bd31d33fcfa" /*guidFromLiveId*/);
            ac_env_italy_rome_colosseum_afternoon = db.FindGameIdFromGuid("32cd1f4d-b602-455b-8953-d41cdeeec74e" /*guidFromLiveId*/);
            ac_sfx_mysterybox_reward_green = db.FindGameIdFromGuid("77d85328-62dd-447b-8f57-2574cbb3da2b" /*guidFromLiveId*/);
            ac_sfx_wpn_smokebomb_smoke = db.FindGameIdFromGuid("6a7c371a-cf59-46e1-931b-7fe1b201141c" /*guidFromLiveId*/);
            ac_sfx_animus_tutorial_item_appear = db.FindGameIdFromGuid("bd670357-d0f5-4609-aff8-971060d92c68" /*guidFromLiveId*/);
            ac_sfx_ui_generic_equip = db.FindGameIdFromGuid("bf9c7706-012b-4ef3-b6cb-3a8789c4bcb3" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_slash_impact_sword = db.FindGameIdFromGuid("16051d3a-9581-48e3-831d-9b7650cfffb8" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_stab_impact_blunt = db.FindGameIdFromGuid("ef3c3505-7854-4505-ab96-84c0e6073871" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_stab_impact_armour = db.FindGameIdFromGuid("ac33597a-1283-46fa-901c-4f003ed0718d" /*guidFromLiveId*/);
            ac_sfx_step_rooftop_stop = db.FindGameIdFromGuid("78bef17a-e2bc-46da-b640-094c32e6b932" /*guidFromLiveId*/);
            ac_sfx_mysterybox_claim = db.FindGameIdFromGuid("edc3381c-121f-42e3-a2a3-1c135f399b39" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_lock_clunk = db.FindGameIdFromGuid("824f98fd-d5eb-4c50-9a8a-cb81b5d8a573" /*guidFromLiveId*/);
            ac_vo_guard_scared = db.FindGameIdFromGuid("297ce10c-8605-48cb-8e75-9442098bc17f" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_achievement = db.FindGameIdFromGuid("1c6ef213-50a8-4968-a897-3d9057e343c4" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_minus = db.FindGameIdFromGuid("44439a6b-7f73-48e0-9bdb-a599dcfbac6d" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_buy = db.FindGameIdFromGuid("a4fd41b0-eef7-4e5f-95c4-c4b9e5acec3c" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_stab_impact_blunt = db.FindGameIdFromGuid("4f949f7f-e725-4979-9277-b78fd66e1ed0" /*guidFromLiveId*/);
            ac_sfx_treasurechest_collectloot = db.FindGameIdFromGuid("681a0e6e-41d3-4045-a789-500a94f4a3dd" /*guidFromLiveId*/);
            // A second, separate entry beside ac_sfx_ui_wounded, with its own GUID. Code choosing
            // between the two must reference the field it wants, because the class stores no
            // volume or mode alongside either GameID.
            ac_sfx_ui_wounded_quiet = db.FindGameIdFromGuid("86d9a642-485d-4874-b303-12de610a4aa0" /*guidFromLiveId*/);
            ac_sfx_mysterybox_reward_blue = db.FindGameIdFromGuid("6b6bcd09-0e61-47c4-a9a9-e7a06afe3865" /*guidFromLiveId*/);
            ac_mus_vistapoint_highlight = db.FindGameIdFromGuid("31d3069e-faf3-4782-b819-5b467ff33e91" /*guidFromLiveId*/);
            ac_env_italy_night_rain = db.FindGameIdFromGuid("e35f5323-03dc-4f02-abe8-f75e8b98f0a2" /*guidFromLiveId*/);
            // The eaglevision entries are in, out and a loop, ac_sfx_ui_eaglevision_in, _out and
            // _lp, plus ac_sfx_eaglevision_chest_vfx_lp without the ui segment. The three ui
            // entries are assigned in different places in the list rather than next to each other.
            ac_sfx_ui_eaglevision_out = db.FindGameIdFromGuid("07f6bd7e-cabb-4172-ba32-131bc0e23fae" /*guidFromLiveId*/);
            ac_sfx_ability_fx_foley_01 = db.FindGameIdFromGuid("65af6b70-00b3-490b-95bc-550101dec955" /*guidFromLiveId*/);
            ac_sfx_ui_social_email_receive = db.FindGameIdFromGuid("f03e2c51-dc1f-43cf-acdb-65a3a2318246" /*guidFromLiveId*/);
            ac_sfx_ui_dailyrewards_claim = db.FindGameIdFromGuid("d128c974-f3cf-4e58-992e-fc2843aa8c26" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_impact_body = db.FindGameIdFromGuid("faeb35b1-d356-4cd0-a7e5-caba474ce3a0" /*guidFromLiveId*/);
            ac_sfx_ui_bf_quest_button = db.FindGameIdFromGuid("6f006dbd-39bf-485e-ae26-aacbc4151bdc" /*guidFromLiveId*/);
            ac_sfx_ui_eaglevision_in = db.FindGameIdFromGuid("8d40a758-8264-4343-9c65-0939b2a039fd" /*guidFromLiveId*/);
            ac_sfx_ui_taptostart_prompt = db.FindGameIdFromGuid("1271437c-4f3d-4bb1-8856-dde1decae3f5" /*guidFromLiveId*/);
            ac_sfx_wpn_arrow_bow_fire = db.FindGameIdFromGuid("6a8055bf-b3d1-4cd7-839c-0a02cc3726c2" /*guidFromLiveId*/);
            ac_mus_generic_mission_failed = db.FindGameIdFromGuid("c22cfc9a-4fe5-4075-a237-0d2f98205e6a" /*guidFromLiveId*/);
            ac_sfx_step_rooftop_crouch = db.FindGameIdFromGuid("e399cd40-6ca8-4204-a1f5-2c7a68f4ea2d" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_stab_impact_body = db.FindGameIdFromGuid("6cb197ff-2efb-470c-a367-76d8ae26646b" /*guidFromLiveId*/);
            ac_env_wind_cameraheight_lp = db.FindGameIdFromGuid("a5ecf056-ad2d-4902-9e46-49a4a74a06bf" /*guidFromLiveId*/);
            ac_sfx_mysterybox_unlock = db.FindGameIdFromGuid("e5b93748-0482-497c-aff8-0ab3147f94ad" /*guidFromLiveId*/);
            ac_sfx_ui_inventory_equip_booster = db.FindGameIdFromGuid("b0de2138-18df-4c9f-a56d-62ca825383a7" /*guidFromLiveId*/);
            ac_env_generic_storm_rumble = db.FindGameIdFromGuid("b86bf8f0-6be7-4b5f-a879-6b81a40331c9" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_buymissionunlock = db.FindGameIdFromGuid("78c7e1f7-fd55-4b09-9a46-77b49e202732" /*guidFromLiveId*/);
            ac_env_italy_rome_sant_angelo_stormy = db.FindGameIdFromGuid("1f580d3b-7833-45e4-94d9-9fa797ab9650" /*guidFromLiveId*/);
            ac_ui_sfx_dailyreward_reveal = db.FindGameIdFromGuid("7b994fe0-4554-4ced-a735-49755e89da96" /*guidFromLiveId*/);
            ac_vo_player_die = db.FindGameIdFromGuid("ed598cd0-7ecd-451a-826e-0ccdac1e060f" /*guidFromLiveId*/);
            ac_mus_generic_battle_complete = db.FindGameIdFromGuid("1c16accb-f1ba-41ec-a8c0-f2a8a96a3da0" /*guidFromLiveId*/);
            ac_sfx_ui_ability_replenished = db.FindGameIdFromGuid("eac43ac2-86d4-4d9a-a810-fba0eb42b7b0" /*guidFromLiveId*/);
            ac_sfx_ui_generic_unequip = db.FindGameIdFromGuid("0056865a-4526-41d5-aed1-d1f9342f062a" /*guidFromLiveId*/);
            ac_sfx_step_ground_stop = db.FindGameIdFromGuid("172344a8-1955-4065-81e5-957500b365f3" /*guidFromLiveId*/);
            ac_sfx_anim_character_movement_altair = db.FindGameIdFromGuid("929fce1c-2e23-4178-a26d-75e6aad1e5d1" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_plus = db.FindGameIdFromGuid("b53f8805-7cb2-4680-b67a-12b97d7f0760" /*guidFromLiveId*/);
            ac_sfx_ui_timer_1s_ping = db.FindGameIdFromGuid("5dc7f4b4-a42e-4715-9710-65257f329572" /*guidFromLiveId*/);
            ac_sfx_step_ground_sprint = db.FindGameIdFromGuid("15e79e49-eb1f-4068-9e62-5235fa9e5398" /*guidFromLiveId*/);
            ac_sfx_step_bush_crouch = db.FindGameIdFromGuid("c9c3f47c-2f46-4bf2-bda4-55a4a0fdceaa" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_stab_impact_knife = db.FindGameIdFromGuid("725aff04-7662-4bcf-99d5-2dd629bde7df" /*guidFromLiveId*/);
            ac_sfx_ui_animus_transition = db.FindGameIdFromGuid("e79cead8-24ed-44af-86ab-7d59a870aa50" /*guidFromLiveId*/);
            ac_mus_italy_restricted_area = db.FindGameIdFromGuid("ba22e10d-d610-4f25-8032-47c64cca4b32" /*guidFromLiveId*/);
            ac_env_italy_firenze_santa_croce_stormy = db.FindGameIdFromGuid("2b8e6765-6a37-42a0-927c-cded3f3902c4" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_slash_impact_sword = db.FindGameIdFromGuid("512cc564-dd80-4fd9-9f0c-12a306ee0a22" /*guidFromLiveId*/);
            ac_sfx_wpn_bomb_tripwire_set = db.FindGameIdFromGuid("b7420b4f-f5d4-406a-8336-f4e64ebb1ae1" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_stab_impact_armour = db.FindGameIdFromGuid("f2310b4e-466f-4cf0-be17-ad7caced5338" /*guidFromLiveId*/);
            ac_sfx_ui_mission_objective_fail = db.FindGameIdFromGuid("fb911ec9-0294-413b-a602-93d9655c83f5" /*guidFromLiveId*/);
            ac_sfx_ui_tutorial_eaglescream_noducking = db.FindGameIdFromGuid("b6bde3b3-96b0-429c-b491-f90a56386e0f" /*guidFromLiveId*/);
            ac_sfx_ui_eaglevision_lp = db.FindGameIdFromGuid("c98242a4-9143-4bbf-938c-29948080a5d2" /*guidFromLiveId*/);
            ac_sfx_ability_thief_pickpocket = db.FindGameIdFromGuid("702aac96-7cd2-40e0-9f0b-ec3864bd5e22" /*guidFromLiveId*/);
            ac_sfx_ui_accordionmenu_movement = db.FindGameIdFromGuid("88d0138c-4133-44d4-a16d-fa5ef9f9a5eb" /*guidFromLiveId*/);
            ac_sfx_wpn_bomb_tripwire_ticktock = db.FindGameIdFromGuid("3830d4c6-9766-4bf6-99e2-19e083ecfbe8" /*guidFromLiveId*/);
            ac_sfx_step_ground_run = db.FindGameIdFromGuid("28a40811-92e1-493a-aa87-3bbbcb846255" /*guidFromLiveId*/);
            ac_sfx_ui_generic_unlock = db.FindGameIdFromGuid("25b57513-b34d-4672-a724-0eb1aaf126b7" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_whoosh = db.FindGameIdFromGuid("faeaabab-b988-4b1a-b3c2-527029cabcce" /*guidFromLiveId*/);
            ac_sfx_mysterybox_spin = db.FindGameIdFromGuid("bdc0de21-3cc7-47ac-874c-d60132d523d1" /*guidFromLiveId*/);
            ac_sfx_ability_unblend = db.FindGameIdFromGuid("0ff565a5-d722-4cf1-82d3-ae77f5f41a41" /*guidFromLiveId*/);
            ac_sfx_body_roll_ground = db.FindGameIdFromGuid("74362b6f-bd22-4d28-9924-0c2e4b227d1c" /*guidFromLiveId*/);
            ac_sfx_ui_menu_decrypt_upgrade = db.FindGameIdFromGuid("4786f96c-563c-402f-b7d2-141e1aae525a" /*guidFromLiveId*/);
            ac_sfx_ui_generic_animmovement = db.FindGameIdFromGuid("351c4aef-5f17-4d21-a66e-ffb224be888e" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_whoosh_Large = db.FindGameIdFromGuid("3aa2f34c-d92a-49c6-bd25-05ac8ac8bf73" /*guidFromLiveId*/);
            ac_sfx_wpn_sword_unsheath = db.FindGameIdFromGuid("d339e1c9-0c8b-440a-bc7e-6fc7ad76e850" /*guidFromLiveId*/);
            ac_vo_courtesans_laughter = db.FindGameIdFromGuid("b34cf3c9-f714-4473-a08f-ae7c811138df" /*guidFromLiveId*/);
            ac_sfx_animus_tutorial_ground_appear = db.FindGameIdFromGuid("340e695a-8363-4dab-a50a-c31a06c3cc85" /*guidFromLiveId*/);
            ac_sfx_wpn_knife_slash_impact_knife = db.FindGameIdFromGuid("94b4d0d3-d783-4e2a-b9ed-05afc9e606fa" /*guidFromLiveId*/);
            ac_sfx_ui_mission_objective_success = db.FindGameIdFromGuid("23dc2dba-05e2-432a-af56-fa55b7d3a458" /*guidFromLiveId*/);
            ac_vo_player_attack = db.FindGameIdFromGuid("46fdd0d8-8f31-42fe-8246-89c42e0a0140" /*guidFromLiveId*/);
            ac_sfx_ui_unlock_missionunlock = db.FindGameIdFromGuid("9f41a704-bc09-43bc-9d3d-17bdca238312" /*guidFromLiveId*/);
            ac_sfx_wpn_blunt_impact_armour = db.FindGameIdFromGuid("1ebb969a-a559-4e1e-8290-f4e8bb9889ff" /*guidFromLiveId*/);
            ac_sfx_ui_menu_global_subaccept = db.FindGameIdFromGuid("154e2d43-ef42-4540-b99f-cb3b0ed1c332" /*guidFromLiveId*/);
            // Last of the 233 lookups. The constructor returns right after it and does nothing
            // further with the values it stored.
            ac_env_river_calmlapping_lp = db.FindGameIdFromGuid("3d5be55e-9dd4-402c-b611-12fff2f69abe" /*guidFromLiveId*/);
        }

        /// <summary>
        /// Fields are declared in exactly the order the constructor assigns them, so the nth
        /// assignment and the nth declaration name the same field. Keeping that order when adding
        /// an entry lets a missing half of a pair be found by comparing the two lists side by side.
        /// </summary>
        public readonly GameID ac_mus_generic_player_die;
        /// <summary>
        /// public readonly lets any holder of the instance read these values, but only this class's
        /// constructor can write them. Outside code cannot replace a single sound's GameID at run
        /// time; it can only build another instance.
        /// </summary>
        public readonly GameID ac_env_italy_firenze_santa_croce_sunny;
        public readonly GameID ac_sfx_ui_state_change_alert;
        public readonly GameID ac_sfx_ui_dailyreward_accept;
        public readonly GameID ac_sfx_ui_glyth_highlight;
        public readonly GameID ac_sfx_ability_sandstorm_throwsand;
        public readonly GameID ac_sfx_ui_cta_popup;
        public readonly GameID ac_wpn_whoosh_360_attack;
        public readonly GameID ac_sfx_ui_decrypt_reset;
        public readonly GameID ac_sfx_anim_character_movement_creak;
        public readonly GameID ac_ability_fanofknives_throw;
        public readonly GameID ac_sfx_mysterybox_reward_grey;
        public readonly GameID ac_sfx_wpn_arrow_impact_body;
        public readonly GameID ac_sfx_wpn_bomb_sticky;
        public readonly GameID ac_sfx_ui_menu_global_backcancel;
        /// <summary>
        /// The first declaration of the 25-field melee impact grid. Like the assignments, these
        /// declarations are mixed in with unrelated fields rather than grouped, so a row is easiest
        /// to check by searching its name stem.
        /// </summary>
        public readonly GameID ac_sfx_wpn_knife_slash_impact_body;
        public readonly GameID ac_sfx_ui_generic_refresh;
        public readonly GameID ac_vo_player_hitground;
        public readonly GameID ac_sfx_wpn_cherrybomb_effect;
        public readonly GameID ac_sfx_wpn_punch_heavy;
        public readonly GameID ac_sfx_wpn_arrow_impact_armour;
        public readonly GameID ac_sfx_ui_unlock_reward_popup;
        public readonly GameID ac_sfx_slowmotion_start;
        public readonly GameID ac_mus_italy_combat_01;
        public readonly GameID ac_sfx_ui_missionreward_open;
        public readonly GameID ac_sfx_ui_social_email_send;
        public readonly GameID ac_sfx_ui_doctor_healed;
        public readonly GameID ac_sfx_body_enter_hay;
        public readonly GameID ac_sfx_ui_moduleoverride;
        public readonly GameID ac_sfx_wpn_sword_slash_impact_body;
        public readonly GameID ac_sfx_anim_pigeon_wing_flee;
        public readonly GameID ac_sfx_mysterybox_reward_orange;
        public readonly GameID ac_sfx_eaglevision_chest_vfx_lp;
        public readonly GameID ac_sfx_ui_currency_increase_loop;
        public readonly GameID ac_sfx_wpn_blunt_impact_knife;
        public readonly GameID ac_mus_title_01;
        public readonly GameID ac_sfx_ui_unlock_storymission;
        public readonly GameID ac_env_italy_forlie_dusk;
        public readonly GameID ac_sfx_wpn_assassin_blade_in;
        public readonly GameID ac_mus_generic_mission_complete;
        public readonly GameID ac_sfx_step_rooftop_run;
        public readonly GameID ac_sfx_ui_generic_delete;
        public readonly GameID ac_env_italy_firenze_palazzo_day;
        public readonly GameID ac_sfx_wpn_knife_stab_impact_knife;
        public readonly GameID ac_sfx_wpn_knife_slash_impact_blunt;
        public readonly GameID ac_sfx_wpn_sword_stab_impact_body;
        public readonly GameID ac_sfx_wpn_sword_stab_impact_sword;
        public readonly GameID ac_sfx_wpn_knife_stab_impact_sword;
        public readonly GameID ac_sfx_wpn_smokebomb_impact;
        public readonly GameID ac_sfx_anim_paper_handover;
        public readonly GameID ac_sfx_wpn_sword_slash_impact_knife;
        public readonly GameID ac_env_italy_rome_sant_angelo_overcast;
        public readonly GameID ac_sfx_walla_panic;
        public readonly GameID ac_env_animus_tutorial_lp;
        public readonly GameID ac_sfx_wpn_sword_slash_impact_blunt;
        public readonly GameID ac_sfx_wpn_bomb_fuse_lp;
        public readonly GameID ac_sfx_ui_inventory_equip_blueprints;
        public readonly GameID ac_sfx_anim_paper_takeout;
        public readonly GameID ac_mus_italy_generic_levelstart_camerapan;
        public readonly GameID ac_sfx_ui_menu_decrypt;
        public readonly GameID ac_sfx_mysterybox_lock;
        public readonly GameID ac_sfx_wpn_smokebomb_explode;
        public readonly GameID ac_sfx_step_rooftop_sprint;
        public readonly GameID ac_vo_npc_male_collision_grunt;
        public readonly GameID ac_vo_monks_singing;
        public readonly GameID ac_sfx_mysterybox_open;
        public readonly GameID ac_sfx_wpn_sword_sheath;
        public readonly GameID ac_sfx_mysterybox_unlockfinalreward;
        public readonly GameID ac_sfx_ability_thunder;
        public readonly GameID ac_sfx_wpn_blunt_impact_sword;
        /// <summary>
        /// The name is spelled parcour, and references must use that exact spelling, because C#
        /// matches field names character for character.
        /// </summary>
        public readonly GameID ac_mus_parcour_run;
        public readonly GameID ac_sfx_ui_mission_update;
        public readonly GameID ac_sfx_treasurechest_open;
        public readonly GameID ac_sfx_ui_training_complete;
        public readonly GameID ac_vo_enemy_takehit;
        public readonly GameID ac_sfx_wpn_bomb_splinter;
        public readonly GameID ac_sfx_wpn_sword_whoosh;
        public readonly GameID ac_sfx_ui_inventory_equip_weapon;
        public readonly GameID ac_sfx_env_fire_01_lp;
        public readonly GameID ac_sfx_ui_wounded;
        public readonly GameID ac_sfx_ui_inventory_equip_insignia;
        public readonly GameID ac_mus_loading;
        public readonly GameID ac_sfx_ui_inventory_equip_cloth;
        public readonly GameID ac_sfx_wpn_knife_slash_impact_armour;
        public readonly GameID ac_sfx_ui_generic_flash;
        public readonly GameID ac_sfx_ui_missionreward_item;
        public readonly GameID ac_env_italy_rome_colosseum_foggy;
        public readonly GameID ac_sfx_ability_fx_foley_02_twinkle_lp;
        public readonly GameID ac_sfx_ui_skillwheel_hitwheel;
        public readonly GameID ac_sfx_wpn_dagger_throw;
        public readonly GameID ac_sfx_wpn_assassin_blade_out;
        public readonly GameID ac_sfx_ui_mission_crossedout;
        public readonly GameID ac_vo_assassin_stealth_kill;
        public readonly GameID ac_vo_enemy_attack;
        public readonly GameID ac_sfx_ui_menu_global_whoosh_small;
        public readonly GameID ac_sfx_ability_sweetmusic_whistle;
        public readonly GameID ac_hand_push_body;
        public readonly GameID ac_sfx_ui_pause;
        public readonly GameID ac_sfx_ability_distraction_coins;
        public readonly GameID ac_sfx_ability_jackinthebox_bell_lp;
        public readonly GameID ac_sfx_ui_missionreward_level_up;
        public readonly GameID ac_sfx_wpn_blunt_whoosh;
        public readonly GameID ac_mus_escort_underattack;
        public readonly GameID ac_sfx_step_ground_walk;
        public readonly GameID ac_sfx_anim_character_movement_rub;
        public readonly GameID ac_sfx_body_exit_hay;
        public readonly GameID ac_env_river_fastflowing_lp;
        public readonly GameID ac_sfx_wpn_blunt_impact_blunt;
        public readonly GameID ac_sfx_ui_inventory_equip_armour;
        public readonly GameID ac_sfx_ui_generic_claim;
        public readonly GameID ac_sfx_wpn_sword_slash_impact_armour;
        public readonly GameID ac_vo_npc_female_collision_grunt;
        public readonly GameID ac_sfx_anim_character_drinking_gulp;
        public readonly GameID ac_sfx_walla_coughing;
        public readonly GameID ac_env_italy_monteriggioni_day;
        public readonly GameID ac_sfx_anim_pigeon_coo;
        public readonly GameID ac_sfx_ui_unpause;
        public readonly GameID ac_sfx_mysterybox_close;
        public readonly GameID ac_env_italy_firenze_palazzo_night;
        public readonly GameID ac_sfx_ui_missionreward_ui_impact;
        public readonly GameID ac_sfx_ui_currency_purchase;
        public readonly GameID ac_vo_enemy_die;
        public readonly GameID ac_sfx_ui_missionreward_currency_gained;
        public readonly GameID ac_sfx_ui_mission_info_open;
        public readonly GameID ac_sfx_ui_missionreward_score_loop;
        public readonly GameID ac_sfx_ui_tutorial_eaglescream;
        public readonly GameID ac_sfx_ui_prompt_general_info;
        public readonly GameID ac_env_italy_monteriggioni_night;
        public readonly GameID ac_sfx_step_rooftop_walk;
        public readonly GameID ac_sfx_ui_dailyreward_stack_stop;
        public readonly GameID ac_sfx_ui_skillwheel_screen_enter;
        public readonly GameID ac_vo_player_takehit;
        public readonly GameID ac_sfx_ui_menu_global_accept;
        public readonly GameID ac_env_italy_forlie_siege;
        public readonly GameID ac_sfx_ability_blend;
        public readonly GameID ac_sfx_step_ground_slide;
        public readonly GameID ac_sfx_ui_forge;
        /// <summary>
        /// One of two fields with the ac_sfx_ui_bf_ segment; the other is
        /// ac_sfx_ui_bf_quest_button. The segment is used as it stands and groups only these two
        /// names.
        /// </summary>
        public readonly GameID ac_sfx_ui_bf_inventory_equip_piratestuff;
        public readonly GameID ac_sfx_ui_tutorial_flashprompt;
        public readonly GameID ac_sfx_ui_menu_global_navigate;
        public readonly GameID ac_sfx_ui_menu_global_deny;
        public readonly GameID ac_hand_grasp_stone;
        public readonly GameID ac_sfx_mysterybox_reward_purple;
        public readonly GameID ac_sfx_step_rooftop_slide;
        public readonly GameID ac_sfx_ability_anim_pickupsand;
        public readonly GameID ac_env_animus_lp;
        public readonly GameID ac_sfx_step_ground_crouch;
        public readonly GameID ac_sfx_ability_fx_foley_02_twinkle_fade;
        public readonly GameID ac_sfx_ui_mission_info_close;
        public readonly GameID ac_sfx_ui_animusbar_unlock;
        public readonly GameID ac_sfx_ui_dailyreward_stack_start;
        public readonly GameID ac_env_italy_rome_colosseum_afternoon;
        public readonly GameID ac_sfx_mysterybox_reward_green;
        public readonly GameID ac_sfx_wpn_smokebomb_smoke;
        public readonly GameID ac_sfx_animus_tutorial_item_appear;
        public readonly GameID ac_sfx_ui_generic_equip;
        public readonly GameID ac_sfx_wpn_sword_slash_impact_sword;
        public readonly GameID ac_sfx_wpn_knife_stab_impact_blunt;
        public readonly GameID ac_sfx_wpn_knife_stab_impact_armour;
        public readonly GameID ac_sfx_step_rooftop_stop;
        public readonly GameID ac_sfx_mysterybox_claim;
        public readonly GameID ac_sfx_ui_unlock_lock_clunk;
        public readonly GameID ac_vo_guard_scared;
        public readonly GameID ac_sfx_ui_unlock_achievement;
        public readonly GameID ac_sfx_ui_menu_global_minus;
        public readonly GameID ac_sfx_ui_menu_global_buy;
        public readonly GameID ac_sfx_wpn_sword_stab_impact_blunt;
        public readonly GameID ac_sfx_treasurechest_collectloot;
        public readonly GameID ac_sfx_ui_wounded_quiet;
        public readonly GameID ac_sfx_mysterybox_reward_blue;
        public readonly GameID ac_mus_vistapoint_highlight;
        public readonly GameID ac_env_italy_night_rain;
        public readonly GameID ac_sfx_ui_eaglevision_out;
        public readonly GameID ac_sfx_ability_fx_foley_01;
        public readonly GameID ac_sfx_ui_social_email_receive;
        /// <summary>
        /// Spelled with dailyrewards, plural, while its neighbours use dailyreward. A reference
        /// written with the singular form will not compile.
        /// </summary>
        public readonly GameID ac_sfx_ui_dailyrewards_claim;
        public readonly GameID ac_sfx_wpn_blunt_impact_body;
        public readonly GameID ac_sfx_ui_bf_quest_button;
        public readonly GameID ac_sfx_ui_eaglevision_in;
        public readonly GameID ac_sfx_ui_taptostart_prompt;
        public readonly GameID ac_sfx_wpn_arrow_bow_fire;
        public readonly GameID ac_mus_generic_mission_failed;
        public readonly GameID ac_sfx_step_rooftop_crouch;
        public readonly GameID ac_sfx_wpn_knife_stab_impact_body;
        public readonly GameID ac_env_wind_cameraheight_lp;
        public readonly GameID ac_sfx_mysterybox_unlock;
        public readonly GameID ac_sfx_ui_inventory_equip_booster;
        public readonly GameID ac_env_generic_storm_rumble;
        public readonly GameID ac_sfx_ui_unlock_buymissionunlock;
        public readonly GameID ac_env_italy_rome_sant_angelo_stormy;
        /// <summary>
        /// Written ac_ui_sfx_ where the other ui names use ac_sfx_ui_. References must keep this
        /// order, or the name will not resolve at compile time.
        /// </summary>
        public readonly GameID ac_ui_sfx_dailyreward_reveal;
        public readonly GameID ac_vo_player_die;
        public readonly GameID ac_mus_generic_battle_complete;
        public readonly GameID ac_sfx_ui_ability_replenished;
        public readonly GameID ac_sfx_ui_generic_unequip;
        public readonly GameID ac_sfx_step_ground_stop;
        public readonly GameID ac_sfx_anim_character_movement_altair;
        public readonly GameID ac_sfx_ui_menu_global_plus;
        public readonly GameID ac_sfx_ui_timer_1s_ping;
        public readonly GameID ac_sfx_step_ground_sprint;
        public readonly GameID ac_sfx_step_bush_crouch;
        public readonly GameID ac_sfx_wpn_sword_stab_impact_knife;
        public readonly GameID ac_sfx_ui_animus_transition;
        public readonly GameID ac_mus_italy_restricted_area;
        public readonly GameID ac_env_italy_firenze_santa_croce_stormy;
        public readonly GameID ac_sfx_wpn_knife_slash_impact_sword;
        public readonly GameID ac_sfx_wpn_bomb_tripwire_set;
        public readonly GameID ac_sfx_wpn_sword_stab_impact_armour;
        public readonly GameID ac_sfx_ui_mission_objective_fail;
        public readonly GameID ac_sfx_ui_tutorial_eaglescream_noducking;
        public readonly GameID ac_sfx_ui_eaglevision_lp;
        public readonly GameID ac_sfx_ability_thief_pickpocket;
        public readonly GameID ac_sfx_ui_accordionmenu_movement;
        public readonly GameID ac_sfx_wpn_bomb_tripwire_ticktock;
        public readonly GameID ac_sfx_step_ground_run;
        public readonly GameID ac_sfx_ui_generic_unlock;
        public readonly GameID ac_sfx_wpn_knife_whoosh;
        public readonly GameID ac_sfx_mysterybox_spin;
        public readonly GameID ac_sfx_ability_unblend;
        public readonly GameID ac_sfx_body_roll_ground;
        public readonly GameID ac_sfx_ui_menu_decrypt_upgrade;
        public readonly GameID ac_sfx_ui_generic_animmovement;
        /// <summary>
        /// The capital L in whoosh_Large is part of the name. C# identifiers are case-sensitive, so
        /// whoosh_large does not refer to this field, while its partner is
        /// ac_sfx_ui_menu_global_whoosh_small in lower case.
        /// </summary>
        public readonly GameID ac_sfx_ui_menu_global_whoosh_Large;
        public readonly GameID ac_sfx_wpn_sword_unsheath;
        public readonly GameID ac_vo_courtesans_laughter;
        public readonly GameID ac_sfx_animus_tutorial_ground_appear;
        public readonly GameID ac_sfx_wpn_knife_slash_impact_knife;
        public readonly GameID ac_sfx_ui_mission_objective_success;
        public readonly GameID ac_vo_player_attack;
        public readonly GameID ac_sfx_ui_unlock_missionunlock;
        public readonly GameID ac_sfx_wpn_blunt_impact_armour;
        public readonly GameID ac_sfx_ui_menu_global_subaccept;
        /// <summary>
        /// The last of the 233 declarations, matching the constructor's final assignment. A new
        /// entry added after it needs its assignment placed after ac_env_river_calmlapping_lp as
        /// well, to keep the two lists in step.
        /// </summary>
        public readonly GameID ac_env_river_calmlapping_lp;
    }
}
