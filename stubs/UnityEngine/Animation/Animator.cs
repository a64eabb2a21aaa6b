// Part of the Unity engine stand-in: Animator. It keeps parameters and states, advances them on the clock, matches targets; each state reports its clip (named after it, unless the controller says), so the game's own event tables fire. With a controller's content (Extra/humanoid.cs), its layers start in their default states, take the controller's transitions, and play only its states; with none, any state Play/CrossFade names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely, BasedOnRenderers = 1 }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand, LastBone = 54
	}

	public partial struct AnimatorStateInfo
	{
		internal int m_FullPath, m_Short;
		internal float m_Time, m_Length, m_Speed;
		public int fullPathHash => m_FullPath;
		public float normalizedTime => m_Time;
		public float length => m_Length;
		public float speed => m_Speed;
		/// <summary>
		/// Every state reports true here; Unity reports whether the state's clip loops.
		/// </summary>
		public bool loop => true;
	}

	public partial struct AnimatorTransitionInfo
	{
		internal int m_FullPath;
		internal float m_Time;
		public int fullPathHash => m_FullPath;
		public float normalizedTime => m_Time;
	}

	public partial struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		internal float m_Weight;
		public AnimationClip clip => m_Clip;
		public float weight => m_Weight;
	}

	public partial struct MatchTargetWeightMask
	{
		public Vector3 positionXYZWeight { get; set; }
		public float rotationWeight { get; set; }
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { this.positionXYZWeight = positionXYZWeight; this.rotationWeight = rotationWeight; }
	}

	public partial class RuntimeAnimatorController : Object
	{
	}

	public sealed partial class AnimatorOverrideController : RuntimeAnimatorController
	{
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name] { get => overrides.TryGetValue(name, out var c) ? c : null; set => overrides[name] = value; }
		public AnimationClip this[AnimationClip clip] { get => this[clip.name]; set => this[clip.name] = value; }
	}

	public partial class Avatar : Object
	{
		/// <summary>
		/// Always true here; Unity reports false for an avatar that is not set up as valid.
		/// </summary>
		public bool isValid => true;
	}

	public partial class Animator : Behaviour, EngineHost.ITicking
	{
		/// <summary>A layer's state: its hashes, its clip (named after the state), its time.</summary>
		internal sealed class State
		{
			public int fullPath, shortName;
			public float time;
			public AnimationClip clip;
			public RuntimeAnimatorController.State data;
		}

		sealed class Layer
		{
			public State current, next;
			public float weight, fadeTime, fadeLength;
			public int transition;
		}

		sealed class Match
		{
			public Vector3 from, target;
			public Quaternion fromRot, targetRot;
			public MatchTargetWeightMask mask;
			public float start, end;
			public int layer;
		}

		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly Dictionary<int, AnimationClip> clips = new Dictionary<int, AnimationClip>();
		readonly List<Layer> layers = new List<Layer>();
		readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		Match match;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public Vector3 deltaPosition { get; private set; }
		public Quaternion deltaRotation { get; private set; } = Quaternion.identity;
		public Vector3 rootPosition { get => transform.position; set => transform.position = value; }
		public Quaternion rootRotation { get => transform.rotation; set => transform.rotation = value; }
		public bool isMatchingTarget => match != null;
		/// <summary>The controller's layers; without its content, the game's three, which its code indexes (AnimationTaskManager.ELayer: base, upper body, special).</summary>
		public int layerCount => Graph != null ? Graph.Layers.Count : 3;

		/// <summary>Unity's hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			int h = (int)~crc;
			lock (names) names[h] = name;
			return h;
		}

		Layer L(int i)
		{
			if (i < 0) i = 0;
			// Like a controller's default state, a layer plays one from the start (its entry), so it never reports no state.
			while (layers.Count <= i) layers.Add(new Layer { weight = layers.Count == 0 ? 1f : 0f, current = NewState(layers.Count, StringToHash(Graph != null && layers.Count < Graph.Layers.Count ? Graph.Layers[layers.Count].Name : (layers.Count == 0 ? "Base Layer" : "Layer " + layers.Count) + ".Entry"), 0f) });
			return layers[i];
		}
		public float GetLayerWeight(int layerIndex) => L(layerIndex).weight;
		public void SetLayerWeight(int layerIndex, float weight) => L(layerIndex).weight = weight;

		T Get<T>(int id) => (parameters.TryGetValue(id, out var v) ? v : ControllerDefault(id)) is T t ? t : default(T);
		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
		public void SetFloat(int id, float value) => parameters[id] = value;
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value, dampTime, deltaTime);
		public void SetFloat(int id, float value, float dampTime, float deltaTime)
		{
			float cur = GetFloat(id);
			parameters[id] = dampTime <= 0f ? value : Mathf.Lerp(cur, value, deltaTime / dampTime);
		}
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => Get<float>(id);
		public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => parameters[id] = value;
		public int GetInteger(string name) => Get<int>(StringToHash(name));
		public int GetInteger(int id) => Get<int>(id);
		public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => parameters[id] = value;
		public bool GetBool(string name) => Get<bool>(StringToHash(name));
		public bool GetBool(int id) => Get<bool>(id);
		public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
		public void SetTrigger(int id) => parameters[id] = true;
		public void ResetTrigger(string name) => parameters[StringToHash(name)] = false;
		public void ResetTrigger(int id) => parameters[id] = false;
		public bool IsParameterControlledByCurve(string name) => false;
		public bool IsParameterControlledByCurve(int id) => false;

		State NewState(int layer, int hash, float time)
		{
			if (Graph != null) return ControllerState(layer, hash, time);
			string n;
			lock (names) names.TryGetValue(hash, out n);
			string shortName = n == null ? "State " + hash : n.Substring(n.LastIndexOf('.') + 1);
			int shortHash = n == null ? hash : StringToHash(shortName);
			if (!clips.TryGetValue(shortHash, out var clip)) clips[shortHash] = clip = new AnimationClip { name = shortName };
			return new State { fullPath = n != null && n.Contains(".") ? hash : StringToHash("Base Layer." + shortName), shortName = shortHash, time = float.IsNegativeInfinity(time) ? 0f : time, clip = clip };
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			layer = LayerOf(layer, stateNameHash);
			var l = L(layer);
			var s = NewState(layer, stateNameHash, normalizedTime);
			if (s == null) return;
			l.current = s;
			l.next = null;
		}
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => CrossFade(StringToHash(stateName), transitionDuration, layer, normalizedTime);
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			layer = LayerOf(layer, stateNameHash);
			var l = L(layer);
			if (l.current == null || transitionDuration <= 0f) { Play(stateNameHash, layer, normalizedTime); return; }
			var s = NewState(layer, stateNameHash, normalizedTime);
			if (s == null) return;
			l.next = s;
			l.transition = l.current.fullPath ^ s.fullPath;
			l.fadeTime = 0f;
			l.fadeLength = transitionDuration * (l.current.clip.length > 0f ? l.current.clip.length : 1f);
		}

		static AnimatorStateInfo Info(State s) => s == null ? default(AnimatorStateInfo)
			: new AnimatorStateInfo { m_FullPath = s.fullPath, m_Short = s.shortName, m_Time = s.time, m_Length = s.clip.length, m_Speed = 1f };
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info(L(layerIndex).current);
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => Info(L(layerIndex).next);
		public bool IsInTransition(int layerIndex) => L(layerIndex).next != null;
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			var l = L(layerIndex);
			return l.next == null ? default(AnimatorTransitionInfo) : new AnimatorTransitionInfo { m_FullPath = l.transition, m_Time = l.fadeLength > 0f ? l.fadeTime / l.fadeLength : 1f };
		}
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			var l = L(layerIndex);
			if (l.current == null) return new AnimatorClipInfo[0];
			float w = l.next == null || l.fadeLength <= 0f ? 1f : 1f - l.fadeTime / l.fadeLength;
			return new[] { new AnimatorClipInfo { m_Clip = l.current.clip, m_Weight = w } };
		}
		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
		{
			var l = L(layerIndex);
			if (l.next == null) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { m_Clip = l.next.clip, m_Weight = l.fadeLength > 0f ? l.fadeTime / l.fadeLength : 1f } };
		}

		/// <summary>A child named after the bone, or the character itself.</summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			string n = humanBoneId.ToString();
			return GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name.EndsWith(n, System.StringComparison.OrdinalIgnoreCase)) ?? transform;
		}

		public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime = 1f)
		{
			// targetBodyPart is ignored and the root is moved on layer 0 only; Unity matches the
			// named body part.
			match = new Match { from = transform.position, fromRot = transform.rotation, target = matchPosition, targetRot = matchRotation, mask = weightMask, start = startNormalizedTime, end = targetNormalizedTime, layer = 0 };
		}
		public void InterruptMatchTarget() => InterruptMatchTarget(true);
		public void InterruptMatchTarget(bool completeMatch)
		{
			if (match != null && completeMatch) Apply(match, 1f);
			match = null;
		}
		void Apply(Match m, float t)
		{
			Vector3 w = m.mask.positionXYZWeight, p = Vector3.Lerp(m.from, m.target, t), cur = transform.position;
			transform.position = new Vector3(Mathf.Lerp(cur.x, p.x, w.x), Mathf.Lerp(cur.y, p.y, w.y), Mathf.Lerp(cur.z, p.z, w.z));
			if (m.mask.rotationWeight > 0f) transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Slerp(m.fromRot, m.targetRot, t), m.mask.rotationWeight);
		}

		/// <summary>
		/// IK weights are dropped here, whereas in Unity they set how far a goal pulls the limb;
		/// the goals set below are only stored and read back.
		/// </summary>
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPositions[goal] = goalPosition;
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotations[goal] = goalRotation;
		public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.TryGetValue(goal, out var p) ? p : transform.position;
		public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations.TryGetValue(goal, out var r) ? r : transform.rotation;
		/// <summary>
		/// Look-at does nothing here; Unity turns the head and body towards the look-at position by
		/// these weights.
		/// </summary>
		public void SetLookAtWeight(float weight) { }
		public void SetLookAtWeight(float weight, float bodyWeight) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }

		public void Rebind()
		{
			layers.Clear();
			match = null;
		}
		public void StopPlayback() { }
		public void Update(float deltaTime) => ((EngineHost.ITicking)this).Tick(deltaTime);

		void EngineHost.ITicking.Tick(float dt)
		{
			float step = dt * speed;
			L(layerCount - 1);
			foreach (var l in layers)
			{
				if (l.next == null) Transit(l);
				Advance(l.current, step);
				if (l.next == null) continue;
				Advance(l.next, step);
				l.fadeTime += step;
				if (l.fadeTime >= l.fadeLength) { l.current = l.next; l.next = null; }
			}
			if (match != null && layers.Count > 0 && layers[0].current != null)
			{
				float t = layers[0].current.time;
				if (t >= match.start) Apply(match, match.end > match.start ? Mathf.Clamp01((t - match.start) / (match.end - match.start)) : 1f);
				if (t >= match.end) match = null;
			}
			MoveRoot(dt);
		}

		void Advance(State s, float step)
		{
			if (s == null) return;
			s.time += step / (s.clip.length > 0f ? s.clip.length : 1f);
		}
	}
}
