/*
 * Lists sub-state-machine paths as StateMachineHashValue fields, each built from a dotted path
 * string during static initialization and shared by every caller. The class has no lookup helpers
 * and no arrays. Its type is not the StateHashValue that the helpers in AnimationStateHashes
 * accept, since those take a StateHashValue array. By path, many entries here are prefixes of the
 * state strings in AnimationStateHashes, and some are prefixes of other entries here. As a result,
 * one state string can fall under several listed paths at once.
 */
namespace Assets.Scripts.Animation
{
	/// <summary>
	/// No field here reads another field. Their order therefore carries no initialization
	/// dependency, and entries can be moved or added anywhere without changing any value.
	/// </summary>
	public static class AnimationStateMachineHashes
	{
		/// <summary>
		/// Each of the three player assassination paths under "Base.Player_Abilities" (Leap,
		/// Stealth and Air) has a counterpart under "Base.Reaction". That counterpart is named
		/// GetAssassinated plus the same suffix and is declared a few lines down.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_AssassinationLeap = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.AssassinationLeap");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_AssassinationStealth = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.AssassinationStealth");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_AssassinationAir = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.AssassinationAir");

		/// <summary>
		/// Base and UpperBodyLayer are single-segment paths. Every other entry in this class starts
		/// with one of them, except StateMachine_SeduceWalkArms, which starts with "ArmsHeadLayer".
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Base = new AnimatorStateMachineStatic.StateMachineHashValue("Base");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_UpperBodyLayer = new AnimatorStateMachineStatic.StateMachineHashValue("UpperBodyLayer");

		/// <summary>
		/// "Base.Reaction", declared further down as StateMachine_Reaction, is a prefix of this
		/// path. By path it is also the parent of GetHit, PushBack, Dodge, GetKilledCombo, the
		/// awareness entries and the other reaction entries.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Die = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.Die");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_ClimbingSystem = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Climbing_system");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetAssassinatedLeap = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetAssassinatedLeap");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetAssassinatedStealth = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetAssassinatedStealth");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetAssassinatedAir = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetAssassinatedAir");

		/// <summary>
		/// The path contains spaces and is the prefix of the four haystack states in
		/// AnimationStateHashes. StateMachine_SearchHaystack lies under "Base.NPC_Abilities"
		/// instead, so it does not share this prefix.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_HayStack = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.Hide in Haystack");

		/// <summary>
		/// The prefix of the three profile idle states in AnimationStateHashes.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_HighLowProfileWait = new AnimatorStateMachineStatic.StateMachineHashValue("Base.high_low_profile_wait");

		/// <summary>
		/// The prefix of StateMachine_LandOnGround, which lies one segment deeper.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_JumpDown = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Jump_down");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_JumpHorizontal = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Jump_horizontal");

		/// <summary>
		/// Field names do not mirror paths here. StateMachine_CombatStrafe points at
		/// "Base.CombatMediumWeapon.Strafe", and there is no combat counterpart under a
		/// "CombatStrafe" segment.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_NonCombatStrafe = new AnimatorStateMachineStatic.StateMachineHashValue("Base.NonCombatStrafe");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Turning = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Turning");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_WalkRun = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Walk_run");

		/// <summary>
		/// Lies under "Base.NPC_IdleTypes", the path of StateMachine_NpcIdleTypes, and is the
		/// prefix of the three DoctorIdle states. StateMachine_HealAtDoctor sits under
		/// "Base.Player_Abilities" instead.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_DoctorIdle = new AnimatorStateMachineStatic.StateMachineHashValue("Base.NPC_IdleTypes.DoctorIdle");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_HealAtDoctor = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.HealAtDoctor");

		/// <summary>
		/// The prefix of StateMachine_ComboKill.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_AttackMelee = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.AttackMelee");

		/// <summary>
		/// By path, the parent of SilentDagger, FanOfKnives and WaveOfFury, which are all declared
		/// below.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CombatAbilities = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.CombatAbilities");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_NpcIdleTypes = new AnimatorStateMachineStatic.StateMachineHashValue("Base.NPC_IdleTypes");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CombatWait = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.CombatWait");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetHit = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetHit");

		/// <summary>
		/// The prefix of all six State_PushBack fields that feed States_PushBack and
		/// States_PushBackHurt.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_PushBack = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.PushBack");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Dodge = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.Dodge");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_LootChest = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.LootChest");

		/// <summary>
		/// The prefix of State_GetKilledCombo_GetKilledCombo_02.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetKilledCombo = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetKilledCombo");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_SilentDagger = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.CombatAbilities.SilentDagger");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_FanOfKnives = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.CombatAbilities.FanOfKnives");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Reaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetAwareness = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetAwareness");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_AwarenessDismiss = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.AwarenessDismiss");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Push = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.Push");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Stumble = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.Stumble");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_ParryDeflect = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.ParryDeflect");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CombatStrafe = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.Strafe");

		/// <summary>
		/// The prefix of the three stun states in AnimationStateHashes.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_StunStrikeReaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.StunStrikeReaction");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Deliver = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.Deliver");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_SearchHaystack = new AnimatorStateMachineStatic.StateMachineHashValue("Base.NPC_Abilities.SearchHaystack");

		/// <summary>
		/// The prefix of State_GetUpBenchRun and State_SitDownOnBench. The next entry is the prefix
		/// of the States_GetKilledFromBench strings.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_SitOnBench = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.Sit on Bench");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_GetKilledFromBench = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetKilledFromBench");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_WaveOfFury = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.CombatAbilities.WaveOfFury");

		/// <summary>
		/// This path repeats SeduceWalk as both its second and third segment. The seduce entries
		/// that follow use names that differ from their paths: StateMachine_CourtesanSeduce points
		/// at "Base.NPC_Abilities.Seduce" and StateMachine_EnemySeduced points at
		/// "Base.Reaction.GetSeduced".
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_SeduceWalk = new AnimatorStateMachineStatic.StateMachineHashValue("UpperBodyLayer.SeduceWalk.SeduceWalk");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_SeduceWalkArms = new AnimatorStateMachineStatic.StateMachineHashValue("ArmsHeadLayer.SeduceWalkArms");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CourtesanSeduce = new AnimatorStateMachineStatic.StateMachineHashValue("Base.NPC_Abilities.Seduce");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_EnemySeduced = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.GetSeduced");

		/// <summary>
		/// The coin throw itself sits on "UpperBodyLayer", while its reaction sits under
		/// "Base.Reaction". State_ThrowCoins in AnimationStateHashes lies under this path.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CoinThrow = new AnimatorStateMachineStatic.StateMachineHashValue("UpperBodyLayer.CoinThrow");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CoinThrowReaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.CoinThrowReaction");

		/// <summary>
		/// The prefix of the outer bow states State_UnsheathBow, State_ReadyWaitToAimBow,
		/// State_AimLoopBow and State_ShootBow. It is not a prefix of the "Base Layer." bow values.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_CombatRangeBow = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatRangeBow");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_StickyBombReaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.StickyBombReaction");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_PushedByWalk = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.PushedByWalk");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_DeployBomb = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.DeployBomb");

		/// <summary>
		/// Player action and reaction are paired by name across "Base.Player_Abilities" and
		/// "Base.Reaction". The same pairing appears for Blackjack and BlackjackReaction below.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_ThrowSand = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.ThrowSand");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_ThrowSandReaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.ThrowSandReaction");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_LandOnGround = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Jump_down.LandOnGround");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Threaten = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.Threaten");

		/// <summary>
		/// The prefix of State_PigeonDelivery in AnimationStateHashes.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_PigeonDelivery = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.PigeonCoopDelivery");

		/// <summary>
		/// The prefix of both strings in States_Blackjack.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_Blackjack = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Player_Abilities.Blackjack");

		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_BlackjackReaction = new AnimatorStateMachineStatic.StateMachineHashValue("Base.Reaction.BlackjackReaction");

		/// <summary>
		/// The deepest entry in the class. Under "Base.CombatMediumWeapon.AttackMelee", its path
		/// lies below both StateMachine_AttackMelee and StateMachine_Base.
		/// </summary>
		public static readonly AnimatorStateMachineStatic.StateMachineHashValue StateMachine_ComboKill = new AnimatorStateMachineStatic.StateMachineHashValue("Base.CombatMediumWeapon.AttackMelee.ComboKill");
	}
}
