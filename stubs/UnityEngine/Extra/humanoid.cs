// Part of the Unity engine stand-in: an animator controller's content (layers, state machines, states, transitions, parameters), read from the stand-in's saved form of the asset (XML).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public partial class RuntimeAnimatorController
	{
		public sealed class Parameter
		{
			public string Name, Type;	// Bool, Float, Int, Trigger
			public float Default;
		}

		/// <summary>A state machine; a layer's root machine has the layer's name. Names are full paths ("Base.Reaction.Die").</summary>
		public sealed class Machine
		{
			public string Name, DefaultState;
			public Machine Parent;
			public readonly List<Machine> Machines = new List<Machine>();
			public readonly List<State> States = new List<State>();
			/// <summary>The machine's "Any State" transitions (a layer's root only, as in Unity).</summary>
			public readonly List<Transition> AnyState = new List<Transition>();
		}

		public sealed class State
		{
			public string Name, Clip;
			public Machine Parent;
			public float Length = 1f;
			public readonly List<Transition> Transitions = new List<Transition>();
		}

		/// <summary>Taken when every condition holds and, with an exit time, once the source state's normalized time reaches it.</summary>
		public sealed class Transition
		{
			public string Source, Destination;
			public float? ExitTime;
			public float Duration;
			public bool Atomic;
			public readonly List<Condition> Conditions = new List<Condition>();
			/// <summary>Unity's name of a transition: "source -> destination" (full paths); an Any State one has no source.</summary>
			public string Name => (Source ?? "AnyState") + " -> " + Destination;
		}

		public sealed class Condition
		{
			public string Parameter, Mode;	// If, IfNot, Greater, Less, Equals, NotEqual
			public float Threshold;
		}

		public readonly List<Parameter> Parameters = new List<Parameter>();
		public readonly List<Machine> Layers = new List<Machine>();

		/// <summary>Every state machine and state of every layer, depth first.</summary>
		public IEnumerable<Machine> AllMachines() => Layers.SelectMany(Walk);
		static IEnumerable<Machine> Walk(Machine _m) => new[] { _m }.Concat(_m.Machines.SelectMany(Walk));

		/// <summary>The state at a full path; a machine's path stands for its default state (else its first state or machine).</summary>
		public State Find(string _path)
		{
			foreach (Machine m in AllMachines())
			{
				State s = m.States.FirstOrDefault(x => x.Name == _path);
				if (s != null) return s;
				if (m.Name == _path) return Find(m.DefaultState ?? (m.States.Count > 0 ? m.States[0].Name : m.Machines[0].Name));
			}
			return null;
		}

		Dictionary<(int, int), State> index;

		/// <summary>A layer's state by the hash of its full path or of its name, or the default state of a machine by its path's hash.</summary>
		internal State FindState(int _layer, int _hash)
		{
			if (index == null)
			{
				index = new Dictionary<(int, int), State>();
				for (int l = 0; l < Layers.Count; l++)
					foreach (Machine m in Walk(Layers[l]))
					{
						index[(l, Animator.StringToHash(m.Name))] = Find(m.Name);
						foreach (State s in m.States)
						{
							index[(l, Animator.StringToHash(s.Name))] = s;
							index.TryAdd((l, Animator.StringToHash(s.Name.Substring(s.Name.LastIndexOf('.') + 1))), s);
						}
					}
			}
			return index.TryGetValue((_layer, _hash), out State found) ? found : null;
		}

		/// <summary>
		/// The saved controller: &lt;AnimatorController name&gt; with &lt;Parameter name type default&gt; and &lt;Layer name default&gt;
		/// (the layer's root machine), which holds &lt;StateMachine name default&gt;, &lt;State name length clip&gt; and
		/// &lt;AnyState&gt;; states and AnyState hold &lt;Transition to exitTime duration atomic&gt; with &lt;Condition parameter mode
		/// threshold&gt;. Names in the file are short; "to" and "default" are full paths (a machine's path stands for its default state).
		/// </summary>
		public static RuntimeAnimatorController Read(Stream _xml)
		{
			XElement root = XDocument.Load(_xml).Root;
			var c = new RuntimeAnimatorController { name = (string)root.Attribute("name") };
			foreach (XElement p in root.Elements("Parameter"))
				c.Parameters.Add(new Parameter { Name = (string)p.Attribute("name"), Type = (string)p.Attribute("type"), Default = F(p, "default", 0f) });
			foreach (XElement l in root.Elements("Layer"))
				c.Layers.Add(ReadMachine(l, null));
			return c;
		}

		static float F(XElement _e, string _name, float _default) => _e.Attribute(_name) == null ? _default : float.Parse((string)_e.Attribute(_name), CultureInfo.InvariantCulture);

		static Machine ReadMachine(XElement _e, Machine _parent)
		{
			var m = new Machine { Name = (_parent == null ? "" : _parent.Name + ".") + (string)_e.Attribute("name"), DefaultState = (string)_e.Attribute("default"), Parent = _parent };
			foreach (XElement s in _e.Elements("StateMachine"))
				m.Machines.Add(ReadMachine(s, m));
			foreach (XElement s in _e.Elements("State"))
			{
				var state = new State { Name = m.Name + "." + (string)s.Attribute("name"), Clip = (string)s.Attribute("clip") ?? (string)s.Attribute("name"), Parent = m, Length = F(s, "length", 1f) };
				state.Transitions.AddRange(s.Elements("Transition").Select(t => ReadTransition(t, state.Name)));
				m.States.Add(state);
			}
			foreach (XElement a in _e.Elements("AnyState"))
				m.AnyState.AddRange(a.Elements("Transition").Select(t => ReadTransition(t, null)));
			return m;
		}

		static Transition ReadTransition(XElement _e, string _source)
		{
			var t = new Transition { Source = _source, Destination = (string)_e.Attribute("to"), Duration = F(_e, "duration", 0f), Atomic = (bool?)_e.Attribute("atomic") ?? true };
			if (_e.Attribute("exitTime") != null) t.ExitTime = F(_e, "exitTime", 1f);
			foreach (XElement k in _e.Elements("Condition"))
				t.Conditions.Add(new Condition { Parameter = (string)k.Attribute("parameter"), Mode = (string)k.Attribute("mode"), Threshold = F(k, "threshold", 0f) });
			return t;
		}
	}

	public partial class Animator
	{
		/// <summary>The controller whose content drives this animator (an override's base), or null when it has none.</summary>
		RuntimeAnimatorController Graph
		{
			get
			{
				var c = runtimeAnimatorController is AnimatorOverrideController o ? o.runtimeAnimatorController : runtimeAnimatorController;
				return c != null && c.Layers.Count > 0 ? c : null;
			}
		}

		/// <summary>The controller's state, or null (as Unity, which plays no state the controller lacks, and says so).</summary>
		State ControllerState(int _layer, int _hash, float _time)
		{
			RuntimeAnimatorController.State data = Graph.FindState(_layer, _hash);
			if (data == null)
			{
				string n;
				lock (names) names.TryGetValue(_hash, out n);
				Debug.LogWarning("Animator.GotoState: State could not be found: " + (n ?? _hash.ToString()) + " (" + Graph.name + ", layer " + _layer + ")");
				return null;
			}
			int shortHash = StringToHash(data.Clip);
			if (!clips.TryGetValue(shortHash, out var clip)) clips[shortHash] = clip = new AnimationClip { name = data.Clip, length = data.Length };
			return new State { fullPath = StringToHash(data.Name), shortName = StringToHash(data.Name.Substring(data.Name.LastIndexOf('.') + 1)), time = float.IsNegativeInfinity(_time) ? 0f : _time, clip = clip, data = data };
		}

		/// <summary>
		/// Takes the first transition whose conditions hold (and whose exit time is reached): the layer's Any State ones (never to the
		/// state it is in), then the state's own. A trigger is used up by the transition it lets through. The fade lasts the duration
		/// as a share of the source state's length.
		/// </summary>
		void Transit(Layer _l)
		{
			if (_l.current?.data == null) return;
			RuntimeAnimatorController.Machine root = _l.current.data.Parent;
			while (root.Parent != null) root = root.Parent;
			foreach (var t in root.AnyState.Where(t => Graph.Find(t.Destination) != _l.current.data).Concat(_l.current.data.Transitions))
			{
				if ((t.ExitTime.HasValue && _l.current.time < t.ExitTime.Value) || !t.Conditions.All(Holds)) continue;
				foreach (var c in t.Conditions)
					if (Graph.Parameters.Any(p => p.Name == c.Parameter && p.Type == "Trigger")) parameters[StringToHash(c.Parameter)] = false;
				int layer = layers.IndexOf(_l);
				_l.next = ControllerState(layer, StringToHash(Graph.Find(t.Destination).Name), 0f);
				_l.transition = StringToHash(t.Name);
				_l.fadeTime = 0f;
				_l.fadeLength = t.Duration * _l.current.clip.length;
				return;
			}
		}

		/// <summary>The layer asked for; for none (-1), the first whose controller has the state, as Unity looks it up.</summary>
		int LayerOf(int _layer, int _hash) => _layer >= 0 || Graph == null ? System.Math.Max(_layer, 0) : Enumerable.Range(0, Graph.Layers.Count).FirstOrDefault(l => Graph.FindState(l, _hash) != null);

		/// <summary>A parameter not set yet has the controller's default value.</summary>
		object ControllerDefault(int _id) => Graph?.Parameters.Where(p => StringToHash(p.Name) == _id)
			.Select(p => p.Type == "Float" ? (object)p.Default : p.Type == "Int" ? (object)(int)p.Default : p.Default != 0f).FirstOrDefault();

		bool Holds(RuntimeAnimatorController.Condition _c)
		{
			int id = StringToHash(_c.Parameter);
			if (!parameters.TryGetValue(id, out var v)) v = ControllerDefault(id);
			float value = v is bool b ? (b ? 1f : 0f) : v is int i ? i : v is float f ? f : 0f;
			switch (_c.Mode)
			{
				case "If": return value != 0f;
				case "IfNot": return value == 0f;
				case "Greater": return value > _c.Threshold;
				case "Less": return value < _c.Threshold;
				case "Equals": return value == _c.Threshold;
				case "NotEqual": return value != _c.Threshold;
			}
			return false;
		}
	}
}
