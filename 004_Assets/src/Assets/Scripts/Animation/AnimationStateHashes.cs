/*
 * Holds animator state identifiers as StateHashValue fields, each built from a dotted path string
 * during static initialization and shared by every caller. It also defines a few arrays that group
 * related states, and two lookup helpers. A caller passes either a live state or a raw int hash,
 * together with one of these arrays, to IsStateContainedInArray. That method scans the array in
 * order and reports whether any entry matches. The arrays near the end list single fields declared
 * above them, so they depend on C# textual initialization order.
 */
namespace Assets.Scripts.Animation
{
	/// <summary>
	/// Static field initializers here run in the order they appear in the text. Any array that
	/// lists another field must stay below that field. If it were moved above, the array would read
	/// the field before the field's own initializer ran, and it would store the type's default
	/// value instead of the intended path.
	/// </summary>
	public static class AnimationStateHashes
	{
		/// <summary>
		/// Matches a live state against each entry through the state's own CompareNameHash, so that
		/// method decides what counts as equal. An empty array returns false because the loop body
		/// never runs, and a null array throws when Length is read. Example with four entries and a
		/// match at index 1: pass 0 leaves found false, pass 1 sets it, pass 2 breaks, and true is
		/// returned. A match on the last entry sets found on the final pass, and the loop then ends
		/// by its bound.
		/// </summary>
		public static bool IsStateContainedInArray(AnimatorStateMachineStatic.State _state, AnimatorStateMachineStatic.StateHashValue[] _states)
		{
			bool found = false;
			for (int i = 0; i < _states.Length; i++)
			{
				// The break test must stay ahead of the assignment. Once a match sets found, the
				// next pass leaves before a later non-match can overwrite it. Without the test,
				// the result would reflect only the last entry.
				if (found)
				{
					break;
				}
				found = _state.CompareNameHash(_states[i]);
			}
			return found;
		}

		/// <summary>
		/// Runs the same scan as the overload above, for callers that already hold an int hash, and
		/// tests plain equality against each entry's NameHash. The break check sits ahead of the
		/// assignment for the same reason given above. Example with States_Blackjack and a hash
		/// equal to the second entry's NameHash: pass 0 leaves found false, pass 1 sets it, the
		/// loop ends by its bound, and true is returned.
		/// </summary>
		public static bool IsStateContainedInArray(int _stateHash, AnimatorStateMachineStatic.StateHashValue[] _states)
		{
			bool found = false;
			for (int i = 0; i < _states.Length; i++)
			{
				if (found)
				{
					break;
				}
				found = (_states[i].NameHash == _stateHash);
			}
			return found;
		}

		/// <summary>
		/// These nested bow values use paths that begin with "Base Layer.". The outer
		/// State_UnsheathBow and State_AimLoopBow point under "Base.CombatRangeBow." instead. So
		/// the same field name resolves to a different path depending on whether it is qualified
		/// with this nested class.
		/// </summary>
		public static class BowAnimationStateHashes
		{
			public static readonly AnimatorStateMachineStatic.StateHashValue State_UnsheathBow = new AnimatorStateMachineStatic.StateHashValue("Base Layer.BowReadyWait");

			public static readonly AnimatorStateMachineStatic.StateHashValue State_AimLoopBow = new AnimatorStateMachineStatic.StateHashValue("Base Layer.Aim_loop");
		}

		/// <summary>
		/// Holds one crossbow state whose path begins with "Base Layer.". The crossbow fields
		/// further down sit under "UpperBodyLayer.CombatRangeCrossbow." instead.
		/// </summary>
		public static class CrossbowAnimationStateHashes
		{
			public static readonly AnimatorStateMachineStatic.StateHashValue State_LoadedCrossbow = new AnimatorStateMachineStatic.StateHashValue("Base Layer.crossbow_idle_loaded");
		}

		/// <summary>
		/// The three profile idles share the prefix "Base.high_low_profile_wait", which is the path
		/// of AnimationStateMachineHashes.StateMachine_HighLowProfileWait. Each field names one
		/// state inside that path, and they differ only in the final segment.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_HighProfile_Idle_Footl = new AnimatorStateMachineStatic.StateHashValue("Base.high_low_profile_wait.h_wait_footl");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_HighProfile_Idle_Footr = new AnimatorStateMachineStatic.StateHashValue("Base.high_low_profile_wait.h_wait_footr");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_LowProfile_Idle_Footm = new AnimatorStateMachineStatic.StateHashValue("Base.high_low_profile_wait.l_wait_footm");

		/// <summary>
		/// The NPC idle fields from here on lie under "Base.NPC_IdleTypes", the path of
		/// StateMachine_NpcIdleTypes. Field names often shorten or reword their path; for example,
		/// SittingOnGroundTalkingMale ends in "idle_sitting_and_talking". To change which state is
		/// matched, edit the string, not the name.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_Count = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.counting.idle_count");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_Sit_Crossed_Legs = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.sitting.idle_sit_crossed_legs");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandAndWaitMale_01 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_and_wait_male.stand_and_wait_male_01");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandAndTalkMale_01 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_and_talk_male.stand_and_talk_male_01");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandAndArgumentMale_02 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_and_argument_male.stand_and_argument_male_02");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandActArrogantMale_01 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_act_arrogant_male.stand_act_arrogant_male_01");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_SittingOnGroundTalkingMale = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.sitting_and_talking.idle_sitting_and_talking");

		/// <summary>
		/// The field name and the final path segment differ here: the path ends in
		/// "merchant_idle_attention01_footl".
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_AdvertisingGoodsMale = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.advertising_goods.merchant_idle_attention01_footl");

		/// <summary>
		/// One of three states under "Base.NPC_IdleTypes.DoctorIdle", the path of
		/// StateMachine_DoctorIdle. The other two, DoctorThankBuy and DoctorNoBuy, are declared
		/// further down rather than next to it.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_DoctorIdle_DoctorWait_1 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.DoctorIdle.DoctorWait_1");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_Searching_Base = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.searching.search_idle_base");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandAndWaitFemale_Base = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_and_wait_female.idle_base_female");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_StandAndListenFemale_Base = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.stand_and_listen_female.stand_and_listen_base_female");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Npc_Idle_Cheer_Joy_01 = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.cheer_joy.cheer_joy_01");

		/// <summary>
		/// This single turning state lives under "Base.Turning", the path of StateMachine_Turning.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_NpcTurning = new AnimatorStateMachineStatic.StateHashValue("Base.Turning.Turning_l_wait_footm.Turn_onspot_l_wait_footm");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_WalkRun_Footl = new AnimatorStateMachineStatic.StateHashValue("Base.Walk_run.walk_run_blendtreee_footl");

		/// <summary>
		/// The bench paths contain spaces, as in "Sit on Bench", and the text is passed to the
		/// constructor exactly as written. State_SitDownOnBench further down shares this prefix,
		/// which is the path of StateMachine_SitOnBench.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_GetUpBenchRun = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Sit on Bench.get up bench run footl");

		/// <summary>
		/// The four haystack states share "Base.Player_Abilities.Hide in Haystack", the path of
		/// StateMachine_HayStack. The left and right enter variants differ only in their footl and
		/// footr suffix.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_HayStackEnter_Left = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Hide in Haystack.EnterHaystack_jump_on_cart_footl");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_HayStackEnter_Right = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Hide in Haystack.EnterHaystack_jump_on_cart_footr");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_HayStack_Idle = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Hide in Haystack.HayStackIdle");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_LeaveHaystack = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Hide in Haystack.LeaveHaystack");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_DoctorIdle_DoctorThankBuy = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.DoctorIdle.DoctorThankBuy");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_DoctorIdle_DoctorNoBuy = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.DoctorIdle.DoctorNoBuy");

		/// <summary>
		/// Sheath, splinter bomb, coin throw and smoke bomb all begin with "UpperBodyLayer", not
		/// "Base". State_ThrowCoins sits under the path of StateMachine_CoinThrow.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_Sheath = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.SheathWeapon");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_SplinterBomb = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.SplinterBomb.ThrowSplinterBomb");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ThrowCoins = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.CoinThrow.CoinThrowUpperbody");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ThrowSmokeBomb = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.ThrowSmokeBomb");

		/// <summary>
		/// These two stun states and State_Stunned further down share the prefix
		/// "Base.Reaction.StunStrikeReaction". Each is built from its own ending string, so they
		/// are three separate values.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_Stunned_Footr = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.StunStrikeReaction.Stunned_footr");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Stunned_Footl = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.StunStrikeReaction.Stunned_footl");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Unsheath = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.UnsheathWeapon");

		/// <summary>
		/// The outer bow states State_UnsheathBow, State_ReadyWaitToAimBow, State_AimLoopBow and
		/// State_ShootBow sit under "Base.CombatRangeBow", the path of StateMachine_CombatRangeBow.
		/// They are distinct from the "Base Layer." values in BowAnimationStateHashes.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_UnsheathBow = new AnimatorStateMachineStatic.StateHashValue("Base.CombatRangeBow.BowReadyWait");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ReadyWaitToAimBow = new AnimatorStateMachineStatic.StateHashValue("Base.CombatRangeBow.ReadyWaitToAim");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_AimLoopBow = new AnimatorStateMachineStatic.StateHashValue("Base.CombatRangeBow.Aim_loop");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ShootBow = new AnimatorStateMachineStatic.StateHashValue("Base.CombatRangeBow.Shoot");

		/// <summary>
		/// The four crossbow states share "UpperBodyLayer.CombatRangeCrossbow". None of the
		/// StateMachine fields in AnimationStateMachineHashes has that path.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_SheathCrossbow = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.CombatRangeCrossbow.crossbow_sheath");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_UnsheathCrossbowWithoutAim = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.CombatRangeCrossbow.crossbow_wait_unsheathed");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_AimLoopCrossbow = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.CombatRangeCrossbow.crossbow_aim_wait");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ShootCrossbow = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.CombatRangeCrossbow.crossbow_shot");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_ChestIdle = new AnimatorStateMachineStatic.StateHashValue("Base Layer.ChestIdle");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_NoUpperBodyAnim = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.NoUpperBodyAnim");

		/// <summary>
		/// Named with a StateMachine_ prefix but typed StateHashValue, unlike the fields of
		/// AnimationStateMachineHashes. That means it can go into the arrays here and be checked
		/// with IsStateContainedInArray.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue StateMachine_ReceiveItem = new AnimatorStateMachineStatic.StateHashValue("UpperBodyLayer.ReceiveItem");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PigeonDelivery = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.PigeonCoopDelivery.PigeonCoopInteraction");

		/// <summary>
		/// The six push-back states below are read by States_PushBack and States_PushBackHurt. Keep
		/// all of them declared above those arrays, or the arrays will capture default values.
		/// Editing a path string here changes what both arrays hold.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackFallBack = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.FallStraightBack");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackFallFront = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.FallStraightFront");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackLoopBack = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.KnockedDownLoopBack");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackLoopFront = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.KnockedDownLoopFront");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackHurtBack = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.hurt_on_ground_faceup_back");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_PushBackHurtFront = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.PushBack.hurt_on_ground_faceup_front");

		/// <summary>
		/// Lies under "Base.Reaction.GetKilledCombo", the path of StateMachine_GetKilledCombo.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_GetKilledCombo_GetKilledCombo_02 = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledCombo.GetKilledCombo_02");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_SitDownOnBench = new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Sit on Bench.sit_down_on_bench_blendtree");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_KneelStandup = new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypesNpcCaptive.KneelStandUp");

		/// <summary>
		/// Both hang states share "Base.Climbing_system.hang_wall", which lies under the path of
		/// StateMachine_ClimbingSystem.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue State_HangWall = new AnimatorStateMachineStatic.StateHashValue("Base.Climbing_system.hang_wall.hangwall");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_HangFree = new AnimatorStateMachineStatic.StateHashValue("Base.Climbing_system.hang_wall.hang_free");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Bow_Idle = new AnimatorStateMachineStatic.StateHashValue("Base Layer.bow_idle");

		public static readonly AnimatorStateMachineStatic.StateHashValue State_Stunned = new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.StunStrikeReaction.Stunned_foot*");

		/// <summary>
		/// The footl and footr Blackjack variants are built inline, so these two values exist only
		/// inside this array. Both sit under the path of StateMachine_Blackjack.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_Blackjack = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Blackjack.Blackjack_footl"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Player_Abilities.Blackjack.Blackjack_footr")
		};

		/// <summary>
		/// Lists all six push-back fields. Their order does not affect the lookup helpers, which
		/// report only membership. Example: a state matching State_PushBackLoopBack sets found on
		/// the third pass, the fourth pass breaks, and true is returned.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_PushBack = new AnimatorStateMachineStatic.StateHashValue[]
		{
			AnimationStateHashes.State_PushBackFallFront,
			AnimationStateHashes.State_PushBackFallBack,
			AnimationStateHashes.State_PushBackLoopBack,
			AnimationStateHashes.State_PushBackLoopFront,
			AnimationStateHashes.State_PushBackHurtBack,
			AnimationStateHashes.State_PushBackHurtFront
		};

		/// <summary>
		/// Holds four of the six push-back fields and leaves out both KnockedDownLoop states.
		/// Example: a state matching State_PushBackLoopFront scans all four entries without a match
		/// and returns false here, while the same state returns true against States_PushBack.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_PushBackHurt = new AnimatorStateMachineStatic.StateHashValue[]
		{
			AnimationStateHashes.State_PushBackHurtBack,
			AnimationStateHashes.State_PushBackHurtFront,
			AnimationStateHashes.State_PushBackFallBack,
			AnimationStateHashes.State_PushBackFallFront
		};

		/// <summary>
		/// Covers four directions under "Base.Reaction.GetKilledFromHaystack". The next array uses
		/// the same parent segment but lists its directions in a different order, which the lookup
		/// ignores.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_HayStackGetKilled = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.GetKilledFromHaystack_left"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.GetKilledFromHaystack_right"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.GetKilledFromHaystack_front"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.GetKilledFromHaystack_back")
		};

		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_HayStackReactionFallIntoHaystack = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.ReactionFallIntoHaystack_left"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.ReactionFallIntoHaystack_front"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.ReactionFallIntoHaystack_back"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromHaystack.ReactionFallIntoHaystack_right")
		};

		/// <summary>
		/// The four smoke-bomb reaction variants, numbered 01 to 04, are built inline and are
		/// reachable only through this array.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_SmokeBombed = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.SmokeBombReaction.SmokeBombReaction_01"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.SmokeBombReaction.SmokeBombReaction_02"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.SmokeBombReaction.SmokeBombReaction_03"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.SmokeBombReaction.SmokeBombReaction_04")
		};

		/// <summary>
		/// Back and front variants lie under "Base.Reaction.GetKilledFromBench", the path of
		/// StateMachine_GetKilledFromBench.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_GetKilledFromBench = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromBench.GetKilledFromBench_back"),
			new AnimatorStateMachineStatic.StateHashValue("Base.Reaction.GetKilledFromBench.GetKilledFromBench_front")
		};

		/// <summary>
		/// Two seated civilian idles share one bench path segment and are built inline here.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_NpcBenchIdle = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.sit_on_bench_civilian_male.bench_civilian_idle_01"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.sit_on_bench_civilian_male.bench_civilian_idle_02")
		};

		/// <summary>
		/// The three kneeling captive variants sit under "Base.NPC_IdleTypes.NpcCaptive" and exist
		/// only inside this array.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_CapturedNpcIdle = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.NpcCaptive.KneelCaptive_01"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.NpcCaptive.KneelCaptive_02"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.NpcCaptive.KneelCaptive_03")
		};

		/// <summary>
		/// The four shocked loop variants share "Base.NPC_IdleTypes.shocked" and differ only in
		/// their number.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateHashValue[] States_Idle_Shocked_Loop = new AnimatorStateMachineStatic.StateHashValue[]
		{
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.shocked.shocked_01_loop"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.shocked.shocked_02_loop"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.shocked.shocked_03_loop"),
			new AnimatorStateMachineStatic.StateHashValue("Base.NPC_IdleTypes.shocked.shocked_04_loop")
		};
	}
}
