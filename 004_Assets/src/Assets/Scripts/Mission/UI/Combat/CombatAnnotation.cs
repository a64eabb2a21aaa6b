/*
 * Shows floating combat text (damage, heal, timer, dodge, skill and loot messages) as pooled UI
 * widgets that follow a target entity on screen. Preload fills a static pool from a prefab, and
 * the static GetNumber and GetLocalizationKey factories take an inactive instance or create one,
 * set its text and then apply per-type styling through ResetTo. Each frame LateUpdate animates
 * scale, smoothed position and fade from the shared CombatUiData, and releases the widget when its
 * lifetime ends or its target is gone. Release only deactivates the object, so the same instances
 * are reused by later calls.
 */
using System;
using System.Text;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Helpers;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.UI.Combat
{
	using Camera = UnityEngine.Camera;

	public class CombatAnnotation : ICombatAnnotation
	{
		/// <summary>
		/// Z used for both the pool panel and every annotation, so all annotations share one depth
		/// plane.
		/// </summary>
		private const float		PositionZ						= 0.0f;
		/// <summary>
		/// Timer values at or below this count play the ping sound when shown.
		/// </summary>
		private const int		c_TickSoundTimer				= 10;

		/// <summary>
		/// The five MissionGoalLoot values must stay contiguous and in this order, because GetType
		/// reaches them by adding an offset to MissionGoalLootMundane.
		/// </summary>
		public enum Type
		{
			Damage,
			CriticalDamage,
			Heal,
			Timer,
			DodgedNormal,
			DodgedMiss,
			KillMoveDeflect,
			SoftCurrency,
			SkillAvailable,
			SkillUnavailable,
			MissionGoalLootMundane,
			MissionGoalLootCommon,
			MissionGoalLootUncommon,
			MissionGoalLootRare,
			MissionGoalLootPerfect
		}

		/// <summary>
		/// Parent object of all instances; its UIPanel size defines the coordinate space that
		/// positions are scaled into.
		/// </summary>
		private static GameObject						Pool;
		private static Object							Prefab;
		private static Vector2							RootDimensions;
		/// <summary>
		/// Every instance ever created, active or not; Get scans it for an inactive one, so it
		/// grows only when all are in use.
		/// </summary>
		private static BBList<CombatAnnotation>			Instances;
		private Assets.Scripts.Mission.Logic.IGameEntity m_target;
		private float									m_creationTime;
		private float									m_lifeTime;
		/// <summary>
		/// World position the annotation follows, eased toward the target each frame rather than
		/// snapped to it.
		/// </summary>
		private Vector3									m_positionAnchor;
		/// <summary>
		/// False until the first position update after a reset, so a reused instance jumps straight
		/// to its new target instead of gliding from the old one.
		/// </summary>
		private bool									m_positionInitialized;
		private float									m_scale							= 1.0f;
		private Vector2									m_stackOffset					= Vector2.zero;

		public UIWidget					m_container;
		public UIExtendedLabel			m_label;
		public UISprite					m_icon;
		public UISprite					m_background;

		public override Assets.Scripts.Mission.Logic.IGameEntity	Target				{ get { return m_target; } }
		/// <summary>
		/// Reflects the current animated container scale, so the reported height changes as the
		/// scale animation runs.
		/// </summary>
		public override float			Height							{ get { return m_container.transform.localScale.y * m_label.height; } }
		public override float			StackOffset						{ get { return m_stackOffset.y; } set { m_stackOffset.y = value; } }

		private float					Alpha							{ get { return m_container.alpha; } set { m_container.alpha = value; } }

		/// <summary>
		/// Must run before any factory call, since Get and CreateAnnotation use Instances, Prefab
		/// and Pool without null checks.
		/// </summary>
		public static void Preload()
		{
			Prefab = Resources.Load("UI/Combat/FloatingAnnotation");
			Pool   = GameObject.Find("CombatAnnotationPool");

			UIPanel uiPanel = Pool.GetComponent<UIPanel>();
			RootDimensions	= new Vector2(uiPanel.width, uiPanel.height);

			// Shifts the pool by half its size, so the positions computed in UpdatePosAndAlpha,
			// which start at zero in the lower-left like screen coordinates, span the whole panel.
			uiPanel.gameObject.transform.localPosition = new Vector3(-RootDimensions.x / 2, -RootDimensions.y / 2, PositionZ);

			int numPrefabs					= 5;
			Instances						= new BBList<CombatAnnotation>(numPrefabs);

			for (int i = 0; i < numPrefabs; ++i)
			{
				CreateAnnotation();
			}
		}

		/// <summary>
		/// Clears the static references only; Preload has to run again before the next annotation
		/// is requested.
		/// </summary>
		public static void Unload()
		{
			Prefab    = null;
			Instances = null;
			Pool      = null;
		}

		/// <summary>
		/// Returns the first instance whose GameObject is inactive, creating a new one when every
		/// pooled instance is active.
		/// </summary>
		private static CombatAnnotation Get()
		{
			CombatAnnotation instance = Instances.Find(_d => !_d.gameObject.activeSelf);
				
			if (instance == null)
			{
				instance = CreateAnnotation();
			}
			return instance;
		}

		private static CombatAnnotation CreateAnnotation()
		{
			// Each instance starts inactive under the pool with identity transform, so it counts
			// as free for Get until a factory activates it.
			GameObject	go			    = Object.Instantiate(Prefab) as GameObject;
			go.SetActive(false);
			go.transform.parent			= Pool.transform;
			go.transform.localPosition  = Vector3.zero;
			go.transform.localScale		= Vector3.one;
			CombatAnnotation digits		= go.GetComponent<CombatAnnotation>();
			Instances.Add(digits);
			
			return digits;
		}

		#region Digits Creation

		public static ICombatAnnotation GetNumber(CombatUiEvent _event, float _initialValue, Type _type)
		{
			return GetNumber(_event.Target, _initialValue, _type);
		}

		/// <summary>
		/// If the target is null, or the first position update in ResetTo releases the annotation,
		/// m_target ends as null and the object stays inactive, so it goes straight back to the
		/// pool while still being returned.
		/// </summary>
		public static ICombatAnnotation GetNumber(IGameEntity _target, float _initialValue, Type _type)
		{
			CombatAnnotation digits	= Get();
			
			digits.m_target = _target;
			// Turns off localized text so the number written in ResetToNumber is shown as is;
			// GetLocalizationKey instead sets a key on the label.
			digits.m_label.UseLocalizedText = false;
			digits.ResetToNumber(_initialValue, _type);
			digits.gameObject.SetActive(digits.m_target != null);

			return digits;
		}

		public static ICombatAnnotation GetLocalizationKey(IGameEntity _target, Type _type, int _locaKey, StringMapper _variables)
		{
			CombatAnnotation digits	= Get();
			
			digits.m_target = _target;
			digits.ResetToLocalizationKey(_type, _locaKey, _variables);
			digits.gameObject.SetActive(digits.m_target != null);

			return digits;
		}

		/// <summary>
		/// Types not handled by the switch keep locaKey at -1 and no variables; the two skill types
		/// pass the localized skill name in as the Skill_name variable.
		/// </summary>
		public static ICombatAnnotation GetLocalizationKey(CombatUiEvent _event, Type _type)
		{
			int locaKey = -1;
			StringMapper variables		= null;

			switch (_type)
			{
				case CombatAnnotation.Type.DodgedNormal:
					locaKey		= 5069;
					break;
				case CombatAnnotation.Type.DodgedMiss:
					locaKey		= 6454;
					break;
				case CombatAnnotation.Type.KillMoveDeflect:
					locaKey		= 5274;
					break;
				case CombatAnnotation.Type.SkillAvailable:
					locaKey		= 5640;
					variables	= new StringMapper { { "Skill_name", GetLocalizedSkillName(_event) } };
					break;
				case CombatAnnotation.Type.SkillUnavailable:
					locaKey		= 5641;
					variables	= new StringMapper { { "Skill_name", GetLocalizedSkillName(_event) } };
					break;
			}

			return CombatAnnotation.GetLocalizationKey(_event.Target, _type, locaKey, variables);
		}

		/// <summary>
		/// Maps a quality to a loot type by its integer value: 1 gives MissionGoalLootMundane, and
		/// 3 gives 10 + 3 - 1 = 12, which is MissionGoalLootUncommon.
		/// </summary>
		public static Type GetType(AcierProtocol.Quality.EQuality _quality)
		{
			return (Type)((int)Type.MissionGoalLootMundane + (int)_quality - 1);
		}

		private static string GetLocalizedSkillName(CombatUiEvent _event)
		{
			return LocalizationManager.Instance.Get(global::Assets.Scripts.Mission.Logic.Helpers.GetDefinition(_event.SkillType).NameLocaKey.Key);
		}

		/// <summary>
		/// Shared across all instances: the counter starts at -1, so successive calls return 0, 1,
		/// 2, 0, and so on, cycling through three hit backgrounds.
		/// </summary>
		private static int GetNextBackgroundHitIndex()
		{
			s_backgroundHitIndex++;
			return s_backgroundHitIndex % 3;
		}

		/// <summary>
		/// The object is deactivated before the release callback runs, and the target is cleared
		/// last, after that callback.
		/// </summary>
		public override void Release()
		{
			gameObject.SetActive(false);
			TriggerOnRelease();
			m_target		= null;
		}

		/// <summary>
		/// Builds the label text for number annotations; the dodge and deflect types leave it
		/// empty, and critical damage adds a mark, so a rounded value of 42 shows as 42!.
		/// </summary>
		private void ResetToNumber(float _initialValue, Type _type)
		{
			StringBuilder sb = new StringBuilder();

			switch (_type)
			{
				case CombatAnnotation.Type.CriticalDamage:
					AppendNumber(_initialValue, sb);
					sb.Append('!');
					break;
				case CombatAnnotation.Type.DodgedNormal:
				case CombatAnnotation.Type.DodgedMiss:
					break;
				case CombatAnnotation.Type.KillMoveDeflect:
					break;
				case CombatAnnotation.Type.Timer:
					// With c_TickSoundTimer at 10, a timer shown as 10 or less pings on each
					// reset, and 11 stays silent.
					if(_initialValue <= c_TickSoundTimer)
					{
						AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_timer_1s_ping);
					}
					AppendNumber(_initialValue, sb);
					break;
				default:
					AppendNumber(_initialValue, sb);
					break;
			}
			m_label.text = sb.ToString();

			ResetTo(_type);
		}

		private static void AppendNumber(float _initialValue, StringBuilder _sb)
		{
			_sb.Append(MissionMathHelper.RoundToInt(_initialValue));
		}

		private void ResetToLocalizationKey(Type _type, int _locaKey, StringMapper _variables = null)
		{
			m_label.SetLocalizationKey(_locaKey, _variables);

			ResetTo(_type);
		}

		/// <summary>
		/// Restarts the lifetime clock and clears the smoothing and stacking state, so a pooled
		/// instance behaves like a new one; every type then sets color, effect, scale, background
		/// sprite and lifetime.
		/// </summary>
		private void ResetTo(Type _type)
		{
			m_positionInitialized	= false;
			m_creationTime			= LogicMain.CurrentTime;
			m_stackOffset			= Vector2.zero;

			CombatUiData uiData		= CombatController.Instance.CombatUiData;

			switch (_type)
			{
				case CombatAnnotation.Type.Damage:
					m_label.color				= uiData.m_Digits_ColorHit;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleHit;
					// Advances the shared hit counter, so consecutive damage or crit annotations
					// use different background sprites.
					m_background.spriteName		= uiData.m_Digits_BackgroundHit[GetNextBackgroundHitIndex()];
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.CriticalDamage:
					m_label.color				= uiData.m_Digits_ColorCrit;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleCrit;
					m_background.spriteName		= uiData.m_Digits_BackgroundHit[GetNextBackgroundHitIndex()];
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.Heal:
					m_label.color				= uiData.m_Digits_ColorHeal;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleHeal;
					m_background.spriteName		= uiData.m_Digits_BackgroundHeal;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.Timer:
					m_label.color				= uiData.m_Digits_ColorTimer;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleTimer;
					m_background.spriteName		= uiData.m_Digits_BackgroundTimer;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.DodgedNormal:
					m_label.color				= uiData.m_Digits_ColorDodged;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleDodged;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.DodgedMiss:
					m_label.color				= uiData.m_Digits_ColorDodgedMiss;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleDodgedMiss;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.KillMoveDeflect:
					m_label.color				= uiData.m_Digits_ColorKillMoveDeflect;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleKillMoveDeflect;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.SoftCurrency:
					m_label.color				= uiData.m_Digits_ColorCoins;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleCoins;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_lifeTime					= uiData.m_Digits_LifeTime;

					// The background's left anchor follows the icon when a currency description
					// exists, and falls back to the label when it does not, so the background
					// covers whatever is shown.
					CurrencyDescription currency;
					if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue(2, out currency))
					{
						m_icon.spriteName		= currency.SmallIconName;
						m_icon.gameObject.SetActive(true);
						m_background.leftAnchor.target = m_icon.transform;
					}
					else
					{
						m_icon.gameObject.SetActive(false);
						m_background.leftAnchor.target = m_label.transform;
					}
					break;
				case CombatAnnotation.Type.SkillAvailable:
				case CombatAnnotation.Type.SkillUnavailable:
					m_label.color				= uiData.m_Digits_ColorDefault;
					m_label.effectStyle			= UILabel.Effect.None;
					m_scale						= uiData.m_Digits_ScaleDefault;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LifeTime;
					m_icon.gameObject.SetActive(false);
					break;
				case CombatAnnotation.Type.MissionGoalLootCommon:
				{
					// Loot colors come from the game database by global color id, using the first
					// color of the definition, with a one-unit outline and the loot lifetime
					// instead of the default one.
					ColorDef color				= Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_commonColor);
					m_label.color				= color.Color0;
					m_label.effectStyle			= UILabel.Effect.Outline;
					m_label.effectDistance		= new Vector2 (1f,1f);
					m_scale						= uiData.m_Digits_ScaleItems;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LootLifetime;
					m_icon.gameObject.SetActive(false);
					break;
				}
				case CombatAnnotation.Type.MissionGoalLootMundane:
				{
					ColorDef color				= Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_mundaneColor);
					m_label.color				= color.Color0;
					m_label.effectStyle			= UILabel.Effect.Outline;
					m_label.effectDistance		= new Vector2 (1f,1f);
					m_scale						= uiData.m_Digits_ScaleItems;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LootLifetime;
					m_icon.gameObject.SetActive(false);
					break;
				}

				case CombatAnnotation.Type.MissionGoalLootPerfect:
				{
					ColorDef color				= Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_perfectColor);
					m_label.color				= color.Color0;
					m_label.effectStyle			= UILabel.Effect.Outline;
					m_label.effectDistance		= new Vector2 (1f,1f);
					m_scale						= uiData.m_Digits_ScaleItems;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LootLifetime;
					m_icon.gameObject.SetActive(false);
					break;
				}

				case CombatAnnotation.Type.MissionGoalLootRare:
				{
					ColorDef color				= Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_rareColor);
					m_label.color				= color.Color0;
					m_label.effectStyle			= UILabel.Effect.Outline;
					m_label.effectDistance		= new Vector2 (1f,1f);
					m_scale						= uiData.m_Digits_ScaleItems;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LootLifetime;
					m_icon.gameObject.SetActive(false);
					break;
				}

				case CombatAnnotation.Type.MissionGoalLootUncommon:
				{
					ColorDef color				= Main.Instance.GameDB.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_uncommonColor);
					m_label.color				= color.Color0;
					m_label.effectStyle			= UILabel.Effect.Outline;
					m_label.effectDistance		= new Vector2 (1f,1f);
					m_scale						= uiData.m_Digits_ScaleItems;
					m_background.spriteName		= uiData.m_Digits_BackgroundGeneral;
					m_background.leftAnchor.target	= m_label.transform;
					m_lifeTime					= uiData.m_Digits_LootLifetime;
					m_icon.gameObject.SetActive(false);
					break;
				}
			}

			// When the reduced-gore condition is on, any hit background chosen above is swapped
			// for the general one, whichever type picked it.
			if (Singleton<EffectManager>.Instance.HasCondition(EffectManager.ECondition.ReducedGore) &&
				uiData.m_Digits_BackgroundHit.Contains(m_background.spriteName))
			{
				m_background.spriteName = uiData.m_Digits_BackgroundGeneral;
			}

			// Restores full opacity, because a reused instance may have faded out, and then places
			// the annotation at once so it does not show at its old position for a frame.
			Alpha = 1.0f;
			UpdatePosAndAlpha();
		}

		#endregion

		#region Update
		private static int s_backgroundHitIndex = -1;

		private void LateUpdate()
		{
			UpdatePosAndAlpha();
		}

		/// <summary>
		/// Also releases the annotation when no CombatController exists, since its UI data is
		/// needed for every step below.
		/// </summary>
		private void UpdatePosAndAlpha()
		{
			if (CombatController.Instance == null)
			{
				Release();
				return;
			}

			CombatUiData uiData	= CombatController.Instance.CombatUiData;

			float age			= LogicMain.CurrentTime - m_creationTime;
			// Normalized age clamped to 0..1; for example a lifetime of 2 and an age of 0.5 give
			// 0.25.
			float life01		= Mathf.InverseLerp(0.0f, m_lifeTime, age);
			life01				= Mathf.Max(life01, 0.0f);

			// An annotation ends when its lifetime is over or when its target is null, has an
			// invalid id or is no longer attached.
			if (life01 >= 1.0f || Target == null || Target.Id == EntityId.InvalidId || !Target.IsAttached)
			{
				Release();
				return;
			}

			// Calculate animated scale
			float scaleAnim		= Interpolate.Ease01(uiData.m_Digits_ScaleInterpolation, life01);
			UpdateScale(scaleAnim);

			// Calculate animated world position
			float positionAnim	= Interpolate.Ease01(uiData.m_Digits_MoveInterpolation, life01);
			Vector3 target		= CalcTargetPosition3D();
			if (m_positionInitialized)
			{
				// Frame-rate dependent smoothing capped at 1: a frame time of 0.02 with a blend
				// factor of 10 gives 0.2, moving the anchor a fifth of the way to the target.
				float positionBlendFactor = Mathf.Min(LogicMain.FrameTime * uiData.m_Digits_PositionBlendFactor, 1.0f);
				m_positionAnchor	= positionBlendFactor * target + (1.0f - positionBlendFactor) * m_positionAnchor;
			}
			else
			{
				m_positionAnchor	= target;
				m_positionInitialized = true;
			}

			// Calculate position on screen
			Vector2 position2d = Camera.main.WorldToScreenPoint(m_positionAnchor);
			// Rescales screen pixels into pool panel units; for example point (960, 540) on a
			// 1920x1080 screen becomes (640, 360) in a 1280x720 panel.
			position2d = new Vector2(position2d.x * RootDimensions.x / Screen.width, position2d.y * RootDimensions.y / Screen.height);

			// The stack offset set by callers and a fixed offset apply at once, while the target
			// offset grows with the eased lifetime progress.
			Vector2 offset = m_stackOffset + uiData.m_Digits_Offset2d + uiData.m_Digits_TargetOffset2d * positionAnim;
			position2d += offset;

			transform.localPosition = new Vector3(position2d.x, position2d.y, PositionZ);

			// Calculate alpha
			float alphaFade		= (age - m_lifeTime + uiData.m_Digits_FadeOutTime) / uiData.m_Digits_FadeOutTime;
			if (alphaFade > 0.0f)
			{
				alphaFade		= Mathf.Min(alphaFade, 1.0f);
				Alpha			= 1.0f - Interpolate.Ease01(uiData.m_Digits_FadeInterpolation, alphaFade);
			}
		}

		/// <summary>
		/// Attached characters are tracked at their head bone through the cached Animator; other
		/// entities use their plain position.
		/// </summary>
		private Vector3 CalcTargetPosition3D()
		{
			Vector3 target;

			Character character = Target as Character;
			if (character != null)
			{
				if (character.IsAttached)
				{
					Animator animator					= character.UnityComponentCache.Animator;
					target								= animator.GetBoneTransform(HumanBodyBones.Head).position;
				}
				else
				{
					target								= Target.Position + new Vector3(0.0f, 1.7f, 0.0f);	// eyes
				}
			}
			else
			{
				target									= Target.Position;
			}

			return target;
		}

		/// <summary>
		/// The final scale is the eased animation value times the base scale factor and the scale
		/// chosen in ResetTo; z stays 1.
		/// </summary>
		private void UpdateScale(float _scale = 1.0f)
		{
			_scale						*= CalcNonAnimScale();
			m_container.transform.localScale	= new Vector3(_scale, _scale, 1.0f);
		}

		private float CalcNonAnimScale()
		{
			CombatUiData uiData		= CombatController.Instance.CombatUiData;
			return uiData.m_Digits_BaseScaleFactor * m_scale;
		}

		#endregion

		#region Utility

		/// <summary>
		/// Forwards to UnityEngine.Object.Destroy, which removes the object at the end of the
		/// current frame rather than at once.
		/// </summary>
		private static void DestroySafe(Object _object)
		{
			UnityEngine.Object.Destroy(_object);
		}

		#endregion
	}
}
