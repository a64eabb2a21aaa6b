/*
 * Runs one participant's melee swing against its next target. Start calls Attack, which sorts the
 * swing into one of four kinds: a parried kill move, a kill move, a parried attack, or a standard
 * attack that may be dodged. Attack records that choice in the participant's attack flags and
 * builds matching act and react animation descriptors. Animator callbacks then carry the swing
 * forward: they make the target react through its active behaviour's React and SwitchBehaviour,
 * apply damage and kill-token changes, and chain combos by calling Attack again. Update steers the
 * attacker toward the hit distance and retries hit or reaction-start handling that a target
 * refused. End clears the shared flags.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;

using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Combat
{
  public class AttackBehaviour : CombatBehaviour
  {
    #region Operations

    public AttackBehaviour(CombatParticipant _participant)
      : base(_participant)
    {
    }

    #endregion

    #region Data

    // Last combo kill animation used, to control the set of attacks.
    private static int LastComboKillIndex = 0;

    #endregion

    #region CombatBehaviour Members

    public override ECombatBehaviourType BehaviourType
    {
      get
      {
        return ECombatBehaviourType.Attack;
      }
    }

    /// <summary>
    /// Expects _params[0] to be the bool combo flag; an empty array or a non-bool first element
    /// throws. base.Start has to run first because it fills Animator, CombatController and Agent,
    /// which Attack uses.
    /// </summary>
    public override void Start(params object[] _params)
    {
      base.Start(_params);

      // _params: BOOL _isCombo
      bool isCombo = (bool)_params[0];

      this.Attack(isCombo);
    }

    public override void End()
    {
      base.End();

      // Clears the attack parameters set by PlayAttackAnimation and restores normal animator
      // speed.
      this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
      this.Animator.SetCurrentComboAttack(Flag.False);
      this.Animator.speed = 1.0f;

      // The attack was a kill move and we have no reaction -> trigger kill move hit here.
      if (this.Participant.AttackWasKillMove && this.Participant.AttackHasHit == false)
      {
        // A kill move whose hit event never fired is resolved here, so the target still goes
        // through the kill in OnHitEvent. This must happen before the flags below are cleared,
        // because OnHitEvent reads them.
        this.OnHitEvent(null);
      }

      this.Participant.AttackWasKillMove = false;
      this.Participant.AttackHasHit = false;
      this.Participant.AttackWasCombo = false;
      this.Participant.AttackWasParried = false;
      this.Participant.KillMoveWasParried = false;
      this.Participant.AttackWasDodged = false;

      // Reset last attacker to prevent blade gap during kill move.
      if (this.Participant.CurrentTarget != null && this.Participant.CurrentTarget.LastAttacker == this.Participant)
      {
        this.Participant.CurrentTarget.LastAttacker = null;
      }
    }

    public override void Update()
    {
      // m_playedAnimation only turns true in OnAnimatorTransitionStarted, so the attack parameters
      // are sent again every frame until the animator actually enters the attack state machine.
      if (this.m_playedAnimation == false)
      {
        this.PlayAttackAnimation();
      }

      CombatParticipant target = this.Participant.CurrentTarget;
      if (target != null)
      {
        // Pulls the attacker toward the hit distance every frame while a target exists;
        // AdjustHitPosition stops moving it once the hit time has passed.
        this.AdjustHitPosition();
      }

      // Upgrade to parry attack?.
      if (this.Participant.AttackHasHit == false &&
          this.Participant.AttackWasParried == false &&
          this.m_tryUpgradeToParry == false &&
          target != null &&
          target.IsPlayer == true &&
          target.CanParry() == true)
      {
        // Runs at most once per swing, when a player target can parry an attack that was not set
        // up as parried and has not hit yet.
        this.m_tryUpgradeToParry = true;
        // The parried variant of an attack is its id plus 1000, as in
        // UpdateStandardToParriedAttack; for example, attack 3 becomes 1003. OnParryEvent later
        // rebuilds the animation descriptors because this flag is set.
        this.Animator.SetCurrentAttackMeleeType((AttackMeleeType)(1000 + this.ActAnimation.AttackMelee));
      }

      // Retries the event a target refused. -1 marks nothing pending, int.MaxValue retries every
      // frame without limit, and a turn number retries up to and including that turn. For example,
      // a player's hit refused on turn 100 keeps being retried on each Update through turn 105.
      if (this.m_tryAgainTimeout >= LogicMain.CurrentTurn)
      {
        if (this.m_tryAgain == AttackBehaviour.ETryAgain.ReactionStart)
        {
          this.OnReactionStartEvent(null);
        }
        else if (this.m_tryAgain == AttackBehaviour.ETryAgain.Hit)
        {
          this.OnHitEvent(null);
        }
      }

      // Refreshed every frame, so AttackTime holds the latest frame of an active attack rather
      // than only the moment Attack started it.
      this.Participant.AttackTime = LogicMain.CurrentTime;
    }

    public override bool Act()
    {
      return false;
    }

    /// <summary>
    /// Says whether this attacker may be interrupted by a reaction. It may never be before the
    /// attack animation has started. During a kill move it may not be before the move hits, nor
    /// before the AllowReact event, since Attack clears m_allowReact only for kill moves.
    /// </summary>
    public override bool React(CombatParticipant _source, params object[] _params)
    {
      if (this.m_playedAnimation == false)
      {
        return false;
      }

      if (this.Participant.AttackWasKillMove == true &&
          this.Participant.AttackHasHit == false)
      {
        return false;
      }

      if (this.Participant.AttackWasKillMove == true &&
          this.m_allowReact == false)
      {
        return false;
      }

      return true;
    }

    public override void OnAnimatorTransitionStarted(object _sender, AnimatorStateMachine.TransitionEventArgs _transition)
    {
      // Walks from the parent machine of the transition's target state up through every ancestor,
      // so a transition into any nested state is matched by its enclosing attack or wait machine.
      for (AnimatorStateMachineStatic.StateMachine stateMachine = _transition.Transition.TargetState.ParentStateMachine;
           stateMachine != null;
           stateMachine = stateMachine.ParentStateMachine)
      {
        if (this.m_playedAnimation == false)
        {
          if (stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatAbilities) == true ||
              stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_AttackMelee) == true)
          {
            // Once the animator is inside the attack, the attack type and combo flag are cleared,
            // and Update stops re-sending them because m_playedAnimation turns true below.
            this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            this.Animator.SetCurrentComboAttack(Flag.Unset);

            // Calculate target hit time based on animation events.
            this.m_targetHitTime = this.CombatController.GetTargetHitTime(this, this.ActAnimation.AttackMelee);

            this.m_playedAnimation = true;
            // Returning here means the same transition can never also end the attack in the check
            // below.
            return;
          }
        }

        if (this.m_playedAnimation == true)
        {
          // After the attack has played, a transition into a wait or strafe machine means the
          // swing is over, so the participant falls back to Idle.
          if (stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatWait) == true ||
              stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_HighLowProfileWait) == true ||
              stateMachine.CompareNameHash(AnimationStateMachineHashes.StateMachine_CombatStrafe) == true)
          {
            this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle, new object[]
            {
            });
            return;
          }
        }
      }
    }

    /// <summary>
    /// Which deferred event Update should call again while m_tryAgainTimeout allows it.
    /// </summary>
    private enum ETryAgain
    {
      Invalid,
      ReactionStart,
      Hit,
    }

    public override void OnReactionStartEvent(AnimatorEvent _event)
    {
      // A call with no pending retry comes fresh from the animator and cancels any timeout. A
      // retry from Update only clears the pending kind, so a refusal below re-arms it with the
      // same unlimited timeout.
      if (this.m_tryAgain == ETryAgain.Invalid)
      {
        this.m_tryAgainTimeout = -1;
      }
      else
      {
        this.m_tryAgain = ETryAgain.Invalid;
      }

      if (this.Participant.AttackWasDodged == true)
      {
        return;
      }

      CombatParticipant target = this.Participant.CurrentTarget;

      // Check if target still exists.
      if (target == null)
      {
        return;
      }

      // Verify react for kill moves on targets that are not knocked down.
      if (this.Participant.AttackWasKillMove == true && CharacterHelper.GetIsKnockdowned(target.Character) == false)
      {
        // Only kill moves on targets that are not knocked down start a reaction here; other swings
        // are resolved in OnHitEvent, OnDodgeEvent or OnParryEvent.
        if (CharacterHelper.GetDeadOrAboutToDie(target.Character))
        {
          // The character is about to die, no need to send this to target.
          this.m_didStartKillReaction = true;
        }
        else if (target.ActiveBehaviour.React(this.Participant, this.ReactAnimation) == true)
        {
          // Marks the kill reaction as started, so OnHitEvent later sends Die without the react
          // animation the target already got here.
          this.m_didStartKillReaction = true;

          // Both sides turn to face each other with zero damping, and the target is flagged as
          // about to die before it switches into the combo-kill reaction.
          CharacterHelper.FacePosition(this.Participant, target.Position, 0.0f);

          target.Character.CharacterStats.Set_bool(Stats.StatTypes.EStatType.Character_Conflict_AboutToDie, true);

          CharacterHelper.FacePosition(target, this.Participant.Position, 0.0f);
          target.SwitchBehaviour(ECombatBehaviourType.GetHit, this.Participant, this.ReactAnimation);
        }
        else
        {
          // Target cannot react, try later.
          this.m_tryAgain = ETryAgain.ReactionStart;
          // int.MaxValue makes Update retry this handler on every frame with no deadline until the
          // target accepts.
          this.m_tryAgainTimeout = int.MaxValue;
        }
      }
    }

    /// <summary>
    /// Acts only on swings that Attack marked as dodged because the target could dodge. The react
    /// animation is swapped to the dodge jump before the target is asked to react, so the target
    /// receives the dodge variant.
    /// </summary>
    public override void OnDodgeEvent(AnimatorEvent _event)
    {
      CombatParticipant target = this.Participant.CurrentTarget;

      // Check if target still exists.
      if (target == null)
      {
        return;
      }

      if (this.Participant.AttackWasDodged == false)
      {
        return;
      }

      // Reset kill token decay clock.
      CombatHelper.ResetKillTokenDecayClock(this.Participant.Character);

      // Adjust to a dodge attack.
      this.UpdateStandardToDodgedAttack();

      // Trigger reaction in target.
      if (target.ActiveBehaviour.React(this.Participant, this.ReactAnimation) == true)
      {
        bool isBlinded = this.Participant.Character.Buffs.HasBuffs(EBuffType.Blinded);
        CombatHelper.ApplyDodge(this.Participant, target, isBlinded);

        target.SwitchBehaviour(ECombatBehaviourType.GetHit, this.Participant, this.ReactAnimation);
      }
    }

    public override void OnHitEvent(AnimatorEvent _event)
    {
      // The retry deadline is cleared only when this call is not itself a retry, so repeated
      // refusals keep the first deadline instead of pushing it out; for example, a player refused
      // at turn 100 keeps 105.
      if (this.m_tryAgain != ETryAgain.Hit)
      {
        // Done.
        this.m_tryAgainTimeout = -1;
      }

      this.m_tryAgain = ETryAgain.Invalid;

      // Marked as hit before the checks, so React and End treat the swing as landed; a refusal
      // further down resets it to false.
      this.Participant.AttackHasHit = true;
      this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);

      // Dodged swings never deal damage here; OnDodgeEvent already made the target react.
      if (this.Participant.AttackWasDodged == true)
      {
        return;
      }

      CombatParticipant target = this.Participant.CurrentTarget;

      // Check if target still exists.
      if (target == null)
      {
        return;
      }

      // Parried/Deflected.
      if (this.Participant.AttackWasParried == true || this.Participant.KillMoveWasParried == true)
      {
        // Parried attacks and parried kill moves are both resolved by Parry, and the kill-move
        // flag chooses the deflect type.
        this.Parry(target, this.Participant.KillMoveWasParried);
        return;
      }

      // Damage the opponent if we can verify that they can react
      // or we perform a killmove.
      if ((this.Participant.AttackWasKillMove == true) ||
          (target.ActiveBehaviour.React(this.Participant, this.ReactAnimation) == true))
      {
        // Kill moves skip the target's React check. A target that already has zero health is not
        // switched again, but the kill reaction is still marked as started.
        if (this.Participant.AttackWasKillMove)
        {
          if (CharacterHelper.GetHasZeroHealth(target.Character) == false)
          {
            // Decay.
            if (this.Participant.IsPlayer == true)
            {
              CombatHelper.ApplyKillTokenKill(this.Participant, target);
            }

            // The react animation is left out when OnReactionStartEvent already started the
            // combo-kill reaction on the target.
            target.SwitchBehaviour(ECombatBehaviourType.Die, this.Participant, this.m_didStartKillReaction == true ? null : this.ReactAnimation);

            // Update ally stats.
            if (target.IsPlayer == false)
            {
              this.CombatController.GlobalAllyGotComboKilledTime = LogicMain.CurrentTime;
              this.CombatController.GlobalAllyGotAttackedTime = LogicMain.CurrentTime;
            }
          }

          this.m_didStartKillReaction = true;
        }
        else
        {
          // Damage and kill-token changes apply only while the target is not dead or about to die,
          // yet the target is switched to GetHit either way.
          if (CharacterHelper.GetDeadOrAboutToDie(target.Character) == false)
          {
            CombatHelper.ApplyWeaponDamage(this.Participant, target, EApplyDamageFlags.StandardAttack);

            // Token calculation.
            if (this.Participant.Character == LogicMain.PlayerEntity)
            {
              // Kill tokens rise when the player lands the hit, with a flag for whether it left
              // zero health, and fall when the player is the one hit; hits between other
              // participants leave them alone.
              CombatHelper.IncreaseKillTokenCount(CharacterHelper.GetHasZeroHealth(target.Character));
            }
            else if (target.Character == LogicMain.PlayerEntity)
            {
              CombatHelper.DecreaseKillTokenCount();
            }
          }

          target.SwitchBehaviour(ECombatBehaviourType.GetHit, this.Participant, this.ReactAnimation);

          // Update ally stats.
          if (target.IsPlayer == false)
          {
            this.CombatController.GlobalAllyGotAttackedTime = LogicMain.CurrentTime;
          }
        }

      }
      else
      {
        // Cannot hit yet, try again in x amount of frames.
        this.m_tryAgain = ETryAgain.Hit;
        // Only the first refusal sets the deadline: 5 turns ahead for a player attacker and 1
        // otherwise, so a refusal at turn 100 gives 105 or 101.
        if (this.m_tryAgainTimeout < 0)
        {
          this.m_tryAgainTimeout = LogicMain.CurrentTurn + (this.Participant.IsPlayer == true ? 5 : 1);
        }
        this.Participant.AttackHasHit = false;
      }
    }

    public override void OnParryEvent(AnimatorEvent _event)
    {
      CombatParticipant target = this.Participant.CurrentTarget;

      // Check if target still exists.
      if (target == null)
      {
        return;
      }

      // Only a swing upgraded in Update is converted here into the parried variant and flagged, so
      // that OnHitEvent routes it to Parry. Swings set up as parried in Attack already carry those
      // animations.
      if (this.m_tryUpgradeToParry == true)
      {
        this.UpdateStandardToParriedAttack();
        this.Participant.AttackWasParried = true;
      }

      // Trigger reaction in target.
      if (target.ActiveBehaviour.React(this.Participant, this.ReactAnimation) == true)
      {
        // The target switches to Parry with the parry-deflect react animation built for this
        // swing.
        target.SwitchBehaviour(ECombatBehaviourType.Parry, this.Participant, this.ReactAnimation);
      }
    }

    public override void OnComboEvent(AnimatorEvent _event)
    {
      base.OnComboEvent(_event);

      // Behave runs before the checks below, which read ActionQueued, SkillQueued and NextTarget.
      this.Participant.Behave();

      // A combo continues only when all of these hold: the player is not exiting combat mode, a
      // plain action rather than a skill is queued, and a next target exists. That target must
      // also be the current one unless target switching is enabled, and it must lie within maximum
      // attack distance.
      if (this.CombatController.PlayerExitCombatMode == ExitCombatMode.Invalid &&
          this.Participant.ActionQueued == true &&
          this.Participant.SkillQueued == false &&
          this.Participant.NextTarget != null &&
          (this.CombatController.EnableComboChangeTarget == true || this.Participant.NextTarget == this.Participant.CurrentTarget) &&
          this.Participant.InAttackDistanceMax() == true)
      {
        // Attack again.
        this.Participant.ConsumeAction();
        // ConsumeAction uses up the queued action before Attack(true) raises AttackComboCount.
        this.Attack(true);
      }
      else
      {
        // Stop combo attacking.
        this.Animator.SetCurrentComboAttack(Flag.False);
      }
    }

    public override void OnAllowReactEvent(AnimatorEvent _event)
    {
      // Lets React accept interruptions of a kill move from this point on.
      this.m_allowReact = true;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Deals deflect damage from the attacker to the target. A parried kill move uses the kill-move
    /// deflect flag and spends the attacker's kill tokens first. A target left at zero health
    /// switches straight to Die.
    /// </summary>
    private void Parry(CombatParticipant _target, bool _killMoveWasParried)
    {
      // Apply parry flag.
      EApplyDamageFlags applyFlag = EApplyDamageFlags.StandardDeflect;
      if (_killMoveWasParried == true)
      {
        applyFlag = EApplyDamageFlags.KillMoveDeflect;

        // Spend kill tokens on the parried kill move.
        CombatHelper.SpendTokensForKillMove(this.Participant.Character);
      }

      CombatHelper.ApplyWeaponDamage(this.Participant, _target, applyFlag);

      if (CharacterHelper.GetHasZeroHealth(_target.Character) == true)
      {
        // Enemy is dead after blocking, apply die reaction.
        _target.SwitchBehaviour(ECombatBehaviourType.Die, this.Participant, this.ReactAnimation);
      }
    }

    private void Attack(bool _isCombo = false)
    {
      // Update target.
      CombatParticipant target = this.Participant.NextTarget;
      // With no next target the swing is abandoned, and the participant goes Idle before any
      // attack flag changes.
      if (target == null)
      {
        this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
        return;
      }
      this.Participant.CurrentTarget = target;

      // Attack variables.
      this.Participant.AttackWasKillMove = CombatHelper.CanKillTokenKill(Participant.Character);
      this.Participant.AttackHasHit = false;
      this.Participant.AttackWasDodged = false;
      this.Participant.AttackTime = LogicMain.CurrentTime;
      this.Participant.AttackWasCombo = _isCombo;
      // Counts consecutive combo swings: a fresh attack resets the count to 0 and each combo
      // follow-up adds 1, so the second follow-up reads 2.
      this.Participant.AttackComboCount = _isCombo == true ? this.Participant.AttackComboCount + 1 : 0;

      // Enable combat target states.
      target.EnableDodge = false;
      // The attacked flag and LastAttacker are set before the target's Behave runs, so that call
      // sees this attacker.
      target.IsAttackedFlag = true;
      target.LastAttacker = this.Participant;

      // Update target to detect parry/dodge reaction.
      target.Behave();

      // If the target's Behave did not enable dodging, DecideToMiss decides instead.
      if (target.EnableDodge == false)
      {
        target.EnableDodge = CombatHelper.DecideToMiss(Participant, target);
      }

      // React is allowed by default; only the kill-move branch clears it, which then waits for the
      // AllowReact event.
      this.m_allowReact = true;

      // The branches run in priority order: a kill move the target can parry, then a kill move,
      // then an attack the target can parry, then a standard attack. Only the standard branch
      // keeps the combo flag and can be dodged.
      if (this.Participant.AttackWasKillMove && target.CanParryKillMove())
      {
        // Special counter for kill move attacks.
        if (target.IsPlayer)
        {
          // Both parry branches count a successful parry in the mission result only when the
          // player is the one parrying.
          LogicMain.MissionResult.IncreaseSuccessfullyParried();
        }

        this.SetStandardAttackParried();
        this.Participant.AttackWasKillMove = false;
        this.Participant.KillMoveWasParried = true;
        this.Participant.AttackWasParried = false;
        this.Participant.AttackWasCombo = false;
      }
      else if (this.Participant.AttackWasKillMove)
      {
        this.SetStandardComboKill();
        this.Participant.AttackWasKillMove = true;
        this.Participant.KillMoveWasParried = false;
        this.Participant.AttackWasParried = false;
        this.Participant.AttackWasCombo = false;
        this.m_allowReact = false;
      }
      else if (target.CanParry())
      {
        if (target.IsPlayer)
        {
          LogicMain.MissionResult.IncreaseSuccessfullyParried();
        }

        this.SetStandardAttackParried();
        this.Participant.AttackWasKillMove = false;
        this.Participant.KillMoveWasParried = false;
        this.Participant.AttackWasParried = true;
        this.Participant.AttackWasCombo = false;
      }
      else
      {
        this.SetStandardAttack();
        this.Participant.AttackWasKillMove = false;
        this.Participant.KillMoveWasParried = false;
        this.Participant.AttackWasParried = false;
        this.Participant.AttackWasCombo = _isCombo;
        this.Participant.AttackWasDodged = target.CanDodge();
      }

      this.CombatController.UpdateFinalKillTarget(this.Participant);

      // Disable movement.
      this.Agent.ResetPath();

      // Reset attack variables.
      this.m_tryUpgradeToParry = false;
      // Retry and kill-reaction state belongs to one swing, so each new swing, including a combo
      // follow-up, starts clean.
      this.m_tryAgain = ETryAgain.Invalid;
      this.m_tryAgainTimeout = -1;
      this.m_didStartKillReaction = false;

      // Variables used for defining the exact moment the attack hits.
      // Base hit time is always in the past. We let the target hit time depend on being
      // in the hit range, instead of a set time.
      this.m_baseHitTime = LogicMain.CurrentTime;
      this.m_baseHitPosition = this.Participant.Position;
      // Two seconds ahead is only a starting value; OnAnimatorTransitionStarted replaces it from
      // the animation's events once the attack state is entered.
      this.m_targetHitTime = m_baseHitTime + 2.0f;
      this.m_targetHitDistance = this.CombatController.HitDistance;
      // A per-attack override table can replace the hit distance: its element 1 is the distance,
      // and a negative value keeps the controller default. This must follow the branches above
      // because it reads the id they chose.
      if (this.CombatController.HitDistanceOverride.ContainsKey((int)this.ActAnimation.AttackMelee))
      {
        float hitDistanceOverride = this.CombatController.HitDistanceOverride[(int)this.ActAnimation.AttackMelee][1];
        if (hitDistanceOverride >= 0.0f)
        {
          this.m_targetHitDistance = hitDistanceOverride;
        }
      }

      // Reset animation speed.
      this.Animator.speed = 1.0f;

      // Sends the animator parameters and leaves m_playedAnimation false, so Update keeps
      // resending them until the transition is seen.
      this.PlayAttackAnimation();
    }
    #endregion

    #region Variables

    // Animation hashes.
    protected IActAnimation ActAnimation { get; set; }
    /// <summary>
    /// ActAnimation describes the attacker's animation, and ReactAnimation the one handed to the
    /// target through React and SwitchBehaviour. Both are rebuilt by the Set and Update methods
    /// below.
    /// </summary>
    protected IReactAnimation ReactAnimation { get; set; }

    /// <summary>
    /// Attacker position when the swing started, used as the start point of the approach
    /// interpolation in AdjustHitPosition.
    /// </summary>
    private Vector3 m_baseHitPosition = Vector3.zero;

    // Attack variables.
    private float m_targetHitTime;
    /// <summary>
    /// How far short of the target the attacker should stand when the hit lands.
    /// </summary>
    private float m_targetHitDistance;

    /// <summary>
    /// Time the swing started; together with m_targetHitTime it spans the approach.
    /// </summary>
    private float m_baseHitTime;

    private ETryAgain m_tryAgain = ETryAgain.Invalid;
    /// <summary>
    /// -1 for nothing pending, a turn number as a deadline, or int.MaxValue for no deadline.
    /// </summary>
    private int m_tryAgainTimeout = -1;

    /// <summary>
    /// False after each PlayAttackAnimation until the animator transitions into the attack machine.
    /// </summary>
    private bool m_playedAnimation = false;

    /// <summary>
    /// Whether the target already got the combo-kill reaction, either at ReactionStart or from an
    /// earlier hit.
    /// </summary>
    private bool m_didStartKillReaction = false;
    private bool m_allowReact = false;

    /// <summary>
    /// Set when Update switched the animator to the parried variant mid-swing; OnParryEvent checks
    /// it.
    /// </summary>
    private bool m_tryUpgradeToParry = false;

    #endregion

    #region High-Level

    /// <summary>
    /// Forces idle movement and no reaction so the attack parameters take over, and sends the combo
    /// flag as 1 or 0.
    /// </summary>
    private void PlayAttackAnimation()
    {
      this.Animator.SetCurrentMovementState(MovementState.Idle);
      this.Animator.SetCurrentReactionType(ReactionType.Invalid);
      this.Animator.SetCurrentAttackMeleeType(this.ActAnimation.AttackMelee);
      this.Animator.SetCurrentComboAttack((Flag)(this.Participant.AttackWasCombo == true ? 1 : 0));

      this.m_playedAnimation = false;
    }

    #endregion

    #region Low-Level

    private void AdjustHitPosition()
    {
      Vector3 currentAttackerPosition = this.Participant.Position;

      Vector3 currentTargetPosition = this.Participant.CurrentTarget.Position;

      Vector3 attackerTargetDirection = currentTargetPosition - this.Participant.Position;
      // Flattening the direction keeps the offset horizontal, so the goal sits m_targetHitDistance
      // short of the target at the target's height.
      attackerTargetDirection.y = 0.0f;

      Vector3 attackerTargetDirectionNormal = attackerTargetDirection.normalized;

      Vector3 targetPositionTarget = currentTargetPosition - attackerTargetDirectionNormal * this.m_targetHitDistance;

      // Steering only runs until one frame past the hit time; after that the attacker is left
      // where it is.
      if ((LogicMain.CurrentTime <= this.m_targetHitTime + LogicMain.FrameTime))
      {
        float timeDiff = Mathf.Max(this.m_targetHitTime - LogicMain.CurrentTime, 0.0f);

        // The goal moves from the start position toward the approach point in step with time. For
        // example, a base time of 10.0, a hit time of 10.5 and a current time of 10.25 give a
        // timeDiff of 0.25, which is halfway.
        Vector3 targetPositionAttacker = Vector3.Lerp(this.m_baseHitPosition, targetPositionTarget, 1.0f - (timeDiff / (this.m_targetHitTime - this.m_baseHitTime)));

        float finalDamping = timeDiff * this.CombatController.HitCorrectionDamping;

        // The step fraction FrameTime/(FrameTime + damping) eases in while far from the hit time
        // and reaches 1 at it. For example, a FrameTime of 0.02 and a damping of 0.1 move about
        // 17% of the way this frame.
        this.Participant.Position = Vector3.Lerp(currentAttackerPosition, targetPositionAttacker, LogicMain.FrameTime / (LogicMain.FrameTime + (finalDamping)));

        CharacterHelper.FacePosition(this.Participant, this.Participant.CurrentTarget.Position, finalDamping);
        this.Participant.LookAtDisable();
      }
    }
    #endregion

    #region Standard Attack Definitions

    private void SetStandardAttack()
    {
      // Downed enemies only use attacks 1 and 2.
      int maxAttack = 4;
      StateMachines.CharacterCondition characterCondition = this.Participant.CurrentTarget.Character.StateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
      if (characterCondition.CurrentStateType == EStateType.CharacterCondition_Knockdowned)
      {
        // Make attacks more controllable.
        maxAttack = 2;
      }

      // Taking the previous id modulo 1000 strips the parried offset, so 1003 gives 3; with no
      // previous animation, 0 is passed as the previous id.
      int attackId = this.ActAnimation != null ? (((int)this.ActAnimation.AttackMelee) % 1000) : 0;
      attackId = CombatHelper.RandomWithoutRepetition(1, maxAttack, attackId);

      // Force the configured animation if requested.
      if (this.CombatController.ForceAttackAnimationId == true)
      {
        // A forced id from the controller replaces the random pick.
        attackId = this.CombatController.AttackAnimationId;
      }

      this.ActAnimation = new ActAnimation()
      {
        AttackMelee = (AttackMeleeType)(attackId),
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_AttackMelee,
      };

      // The target reacts with GetHit, and its death variant uses the same id as the attack.
      this.ReactAnimation = new ReactAnimation()
      {
        AttackMelee = AttackMeleeType.Invalid,
        AttackMeleeDie = (AttackMeleeType)(attackId),
        Reaction = ReactionType.GetHit,
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_GetHit,
        ReactionEvent = AnimatorEventType.Hit,
        ReactionDie = ReactionType.Die,
      };
    }

    /// <summary>
    /// Keeps the attacker's animation and only swaps the target's reaction to the dodge jump; with
    /// no previous animation the id defaults to 1.
    /// </summary>
    private void UpdateStandardToDodgedAttack()
    {
      int attackId = this.ActAnimation != null ? (((int)this.ActAnimation.AttackMelee) % 1000) : 1;

      this.ReactAnimation = new ReactAnimation()
      {
        AttackMelee = AttackMeleeType.Invalid,
        AttackMeleeDie = (AttackMeleeType)(attackId),
        Reaction = ReactionType.DodgeJump,
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_Dodge,
        ReactionEvent = AnimatorEventType.Dodge,
        ReactionDie = ReactionType.Die,
      };
    }

    /// <summary>
    /// Converts the current swing to its parried form: id 2 becomes attack 1002, and the target
    /// deflects with animation 2.
    /// </summary>
    private void UpdateStandardToParriedAttack()
    {
      int attackId = this.ActAnimation != null ? (((int)this.ActAnimation.AttackMelee) % 1000) : 1;

      this.ActAnimation = new ActAnimation()
      {
        AttackMelee = (AttackMeleeType)(1000 + attackId),
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_AttackMelee,
      };

      this.ReactAnimation = new ReactAnimation()
      {
        AttackMelee = (AttackMeleeType)(attackId),
        AttackMeleeDie = (AttackMeleeType)(attackId),
        Reaction = ReactionType.ParryDeflect,
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_ParryDeflect,
        ReactionEvent = AnimatorEventType.Parry,
        ReactionDie = ReactionType.Die,
      };

    }

    /// <summary>
    /// Picks a new id with bounds 1 and 4, regardless of knockdown, and builds the parried form the
    /// same way UpdateStandardToParriedAttack does.
    /// </summary>
    private void SetStandardAttackParried()
    {
      int attackId = this.ActAnimation != null ? (((int)this.ActAnimation.AttackMelee) % 1000) : 0;
      attackId = CombatHelper.RandomWithoutRepetition(1, 4, attackId);

      // Force the configured animation if requested.
      if (this.CombatController.ForceAttackAnimationId == true)
      {
        attackId = this.CombatController.AttackAnimationId;
      }

      this.ActAnimation = new ActAnimation()
      {
        AttackMelee = (AttackMeleeType)(1000 + attackId),
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_AttackMelee,
      };

      this.ReactAnimation = new ReactAnimation()
      {
        AttackMelee = (AttackMeleeType)(attackId),
        AttackMeleeDie = (AttackMeleeType)(attackId),
        Reaction = ReactionType.ParryDeflect,
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_ParryDeflect,
        ReactionEvent = AnimatorEventType.Parry,
        ReactionDie = ReactionType.Die,
      };
    }

    private void SetStandardComboKill()
    {
      int usingAttackId = 0;

      CharacterCondition characterCondition = this.Participant.CurrentTarget.Character.StateMachines.Cast<ICharacterConditionCarrier>().CharacterCondition;
      // The static LastComboKillIndex is shared by every attacker, so the alternation between 3
      // and 5 spans all combo kills rather than one attacker's.
      if (characterCondition.CurrentStateType == EStateType.CharacterCondition_Knockdowned)
      {
        // Only 2 attacks suit downed enemies, alternate between them.
        if (AttackBehaviour.LastComboKillIndex == 3)
        {
          // We must use 5.
          usingAttackId = 5;
        }
        else if (AttackBehaviour.LastComboKillIndex == 5)
        {
          // We must use 3.
          usingAttackId = 3;
        }
        else
        {
          // Take a random one.
          usingAttackId = LogicMain.Random.RandF() < 0.5f ? 3 : 5;
        }
      }
      else
      {
        // Targets that are not knocked down get a pick with bounds 1 and 5 that takes the last
        // index into account.
        usingAttackId = CombatHelper.RandomWithoutRepetition(1, 5, AttackBehaviour.LastComboKillIndex);
      }

      // The index is stored before the 5-to-6 remap and before any forced id, so the alternation
      // above keeps working on indices 3 and 5.
      AttackBehaviour.LastComboKillIndex = usingAttackId;

      // Index 5 maps to animation 6.
      if (usingAttackId == 5)
      {
        ++usingAttackId;
      }

      // Force the configured animation if requested.
      if (this.CombatController.ForceComboAnimationId == true)
      {
        usingAttackId = this.CombatController.ComboAnimationId;
      }

      // Combo-kill animations are offset by 1100: index 5 becomes 6, then 1106, for both the
      // attack and the target's reaction.
      this.ActAnimation = new ActAnimation()
      {
        AttackMelee = (AttackMeleeType)(1100 + usingAttackId),
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_AttackMelee,
      };

      // The target waits on the combo-kill machine and reacts at ReactionStart, which is the event
      // OnReactionStartEvent handles.
      this.ReactAnimation = new ReactAnimation()
      {
        AttackMelee = AttackMeleeType.Invalid,
        AttackMeleeDie = AttackMeleeType.Invalid,
        Reaction = (ReactionType)(1100 + usingAttackId),
        ActionUpperBody = ActionTypeUpperBody.Invalid,
        WaitForHash = AnimationStateMachineHashes.StateMachine_GetKilledCombo,
        ReactionEvent = AnimatorEventType.ReactionStart,
        ReactionDie = (ReactionType)(1100 + usingAttackId),
      };
    }
    #endregion
  }
}
