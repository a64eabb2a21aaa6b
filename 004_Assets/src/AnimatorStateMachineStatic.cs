/*
 * Loads an animator controller's state machine tree from a stripped binary asset and builds lookup
 * tables for state machines, states, transitions and default parameters, each keyed by name hash.
 * One Serialize routine both reads and writes. In read mode the root reads parameters and then
 * layers. Each Layer builds a root StateMachine, which recursively reads its child machines, then
 * its states, and each state reads its transitions. FillLookup then flattens each layer tree into
 * the shared dictionaries. A last pass points every transition at its TargetState. Both paths
 * visit the same nodes and fields in the same order, so any change to that order must be made on
 * both paths together.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using SharedBaseLib;
using SharedBaseLib.Serialization;
using SharedBaseLib.Core;
using SolraDor.Debug;

/// <summary>
/// One instance per controller name. The public tables are views over the m_ fields below, and the
/// nested types keep a back reference to the owning instance.
/// </summary>
public class AnimatorStateMachineStatic
{
    public string ControllerName { get; private set; }
    /// <summary>
    /// Filled by FillLookup. When two machines share a name hash, the first one visited is kept.
    /// </summary>
    public BBDictionary<int, StateMachine> StateMachines { get { return m_StateMachines; } private set { m_StateMachines = value; } }
    public BBDictionary<int, State> States { get { return m_States; } private set { m_States = value; } }
    public BBDictionary<int, Transition> Transitions { get { return m_Transitions; } private set { m_Transitions = value; } }
    public BBDictionary<StateMachineRoute, BBList<StateMachine>> StateMachineRoutes { get { return m_StateMachineRoutes; } private set { m_StateMachineRoutes = value; } }
    /// <summary>
    /// Keyed by Parameter.NameHash and rebuilt whenever Serialize reads.
    /// </summary>
    public BBDictionary<int, Parameter> DefaultParameters { get { return m_DefaultParameters; } private set { m_DefaultParameters = value; } }

    /// <summary>
    /// These short strings are the node and field keys used in the serialized data, so renaming one
    /// changes the stored format.
    /// </summary>
    private const string kParameter = "Parameter";
    private const string kName = "n";
    private const string kNameHash = "nh";
    private const string kParamType = "t";
    private const string kParamDefault = "default";

    private const string kTransition = "Transition";
    private const string kTransitionAtomic = "atomic";
    private const string kTransitionTarget = "target";

    private const string kState = "State";
    private const string kStates = "State";
    private const string kStateMachine = "StateMachine";
    private const string kStateMachines = "StateMachines";
    private const string kStateDefaultHash = "defaultHash";
    private const string kRoot = "Root";
    private const string kParameters = "Parameters";
    private const string kLayer = "Layer";
    private const string kLayers = "Layers";

    /// <summary>
    /// Only Serialize in read mode adds layers, by appending, and write mode walks the list as it
    /// stands. The 3 is an initial capacity, not a limit.
    /// </summary>
    private readonly SharedBaseLib.Core.BBList<Layer> m_Layer = new BBList<Layer>(3);

    /// <summary>
    /// On read these dictionaries are replaced with presized ones. On write they are cleared and
    /// refilled from the layer trees.
    /// </summary>
    private BBDictionary<int, StateMachine> m_StateMachines = new BBDictionary<int, StateMachine>();
    private BBDictionary<int, State> m_States = new BBDictionary<int, State>();
    private BBDictionary<int, Transition> m_Transitions = new BBDictionary<int, Transition>();

    private BBDictionary<StateMachineRoute, BBList<StateMachine>> m_StateMachineRoutes = new BBDictionary<StateMachineRoute, BBList<StateMachine>>();

    private BBDictionary<int, Parameter> m_DefaultParameters = new BBDictionary<int, Parameter>();

    /// <summary>
    /// Pairs a name with Animator.StringToHash of it, so the name can be compared against the
    /// NameHash values in the loaded data, which may carry no names. The parameterless constructor
    /// leaves Name null and NameHash 0.
    /// </summary>
    public class HashValue
    {
        public HashValue()
        {

        }
        public HashValue(string _name)
        {
            m_Name  = _name;
            NameHash = Animator.StringToHash(m_Name);
        }
        public string Name { get { return m_Name; } private set { m_Name = value; } }
        public int NameHash { get; private set; }
        /// <summary>
        /// True for a null or empty name, which includes any instance built with the parameterless
        /// constructor.
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                return String.IsNullOrEmpty(m_Name);
            }
        }
        private string m_Name;
    }

    /// <summary>
    /// Adds nothing to HashValue. The separate type only marks which kind of name the hash belongs
    /// to.
    /// </summary>
    public class StateHashValue : HashValue
    {
        public StateHashValue()
        {
        }
        public StateHashValue(string _name) : base(_name)
        {

        }
    }

    public class StateMachineHashValue : HashValue
    {
        public StateMachineHashValue()
        {
        }
        public StateMachineHashValue(string _name) : base(_name)
        {

        }
    }

    /// <summary>
    /// Default value of one animator parameter. It is only ever built from a serializer, and it is
    /// filled as it is read.
    /// </summary>
    public class Parameter
    {
        internal Parameter(DataSerializerBase _s, bool _includeName)
        {
            Serialize(_s, _includeName);
        }

        public string Name { get; set; }
        public int NameHash { get; set; }
        public EType Type { get; set; }

        public bool ValueBool { get; set; }
        public float ValueFloat { get; set; }
        public int ValueInteger { get; set; }

        /// <summary>
        /// Stored as an int through SerializeEnum, so reordering or inserting members changes how
        /// existing data is decoded.
        /// </summary>
        public enum EType
        {
            Bool,
            Float,
            Integer,
            Trigger,
        }

        /// <summary>
        /// Used for both reading and writing. Each field's current value is passed in and the
        /// returned value is assigned back, so in read mode the stored value replaces it.
        /// </summary>
        internal void Serialize(DataSerializerBase _s, bool _includeName)
        {
            _s.SerializeBeginNode(kParameter);
            {
                // When names are excluded, no name field is read or written at all and Name
                // becomes empty, leaving the hash as the only identity.
                Name = _includeName ? _s.SerializeString(AnimatorStateMachineStatic.kName, Name) : string.Empty;
                NameHash = _s.SerializeInt(AnimatorStateMachineStatic.kNameHash, NameHash);
                Type = (EType)_s.SerializeEnum(AnimatorStateMachineStatic.kParamType, typeof(EType), (int)Type);

                // Only one default field is stored, chosen by the Type just handled. Trigger is
                // stored as a bool, the same as Bool.
                switch(Type)
                {
                    case EType.Bool:
                        ValueBool = _s.SerializeBool(AnimatorStateMachineStatic.kParamDefault, ValueBool);
                        break;
                    case EType.Float:
                        ValueFloat = _s.SerializeFloat(AnimatorStateMachineStatic.kParamDefault, ValueFloat);
                        break;
                    case EType.Integer:
                        ValueInteger = _s.SerializeInt(AnimatorStateMachineStatic.kParamDefault, ValueInteger);
                        break;
                    case EType.Trigger:
                        ValueBool = _s.SerializeBool(AnimatorStateMachineStatic.kParamDefault, ValueBool);
                        break;
                }
            }
            _s.SerializeEndNode();
        }
    }

    /// <summary>
    /// Edge from SourceState to another state. Only the target's hash is stored. TargetState stays
    /// null until the root Serialize resolves it after every layer is read.
    /// </summary>
    public class Transition
    {
        public Transition (State _sourceState, string _name, int _nameHash, bool _atomic, int _targetHash)
        {
            SourceState = _sourceState;
            Atomic = _atomic;
            Name = _name;
            NameHash = _nameHash;
            TargetStateNameHash = _targetHash;
        }

        /// <summary>
        /// Reads this transition from the serializer, so the serializer must be positioned at a
        /// Transition node.
        /// </summary>
        public Transition(State _sourceState, DataSerializerBase _s, bool _includeName)
        {
            SourceState = _sourceState;
            Serialize(_s, _includeName);
        }

        public bool Atomic { get; private set; }
        public string Name { get; private set; }
        public int NameHash { get; private set; }
        public State SourceState { get; set; }
        public State TargetState { get; set; }
        public int TargetStateNameHash { get; private set; }

        internal void Serialize(DataSerializerBase _s, bool _includeName)
        {
            _s.SerializeBeginNode(kTransition);
            {
                Name = _includeName ? _s.SerializeString(AnimatorStateMachineStatic.kName, Name) : string.Empty;
                NameHash = _s.SerializeInt(AnimatorStateMachineStatic.kNameHash, NameHash);
                Atomic = _s.SerializeBool(AnimatorStateMachineStatic.kTransitionAtomic, Atomic);
                TargetStateNameHash = _s.SerializeInt(AnimatorStateMachineStatic.kTransitionTarget, TargetStateNameHash);
            }
            _s.SerializeEndNode();
        }
    }
    
    /// <summary>
    /// A state and its outgoing transitions. ParentStateMachine is the machine whose state list
    /// holds it.
    /// </summary>
    public class State
    {
        private SharedBaseLib.Core.BBList<Transition> m_Transitions;

        private readonly AnimatorStateMachineStatic m_StateMachine = null;

        public State(AnimatorStateMachineStatic _stateMachine, string _name, int _nameHash, StateMachine _parent)
        {
            m_StateMachine = _stateMachine;
            Name = _name;
            NameHash = _nameHash;
            ParentStateMachine = _parent;
            m_Transitions = new BBList<Transition>();
        }

        /// <summary>
        /// Read-path constructor. m_Transitions is created inside Serialize once the stored count
        /// is known.
        /// </summary>
        internal State(AnimatorStateMachineStatic _stateMachine, StateMachine _parent, DataSerializerBase _s, bool _includeName)
        {
            m_StateMachine = _stateMachine;
            ParentStateMachine = _parent;
            Serialize(_s, _includeName);
        }

        public string Name { get; private set; }
        public int NameHash { get; private set; }
        public StateMachine ParentStateMachine { get; private set; }
        public BBList<Transition> Transitions { get { return m_Transitions; } }

        public bool CompareNameHash(HashValue _hash)
        {
            return NameHash == _hash.NameHash;
        }

        internal void Serialize(DataSerializerBase _s, bool _includeName)
        {
            _s.SerializeBeginNode(kState);
            {
                Name = _includeName ? _s.SerializeString(AnimatorStateMachineStatic.kName, Name) : string.Empty;
                NameHash = _s.SerializeInt(AnimatorStateMachineStatic.kNameHash, NameHash);

                // In read mode the count comes from the data and the list is presized to it. In
                // write mode the current list size is written. The loop below then uses that same
                // count.
                int count = 0;
                if (_s.Mode == EMode.Read)
                {
                    count = _s.SerializeItemCount(0);
                    m_Transitions = new BBList<Transition>(count);
                }
                else
                {
                    count = m_Transitions.Count;
                    _s.SerializeItemCount(count);
                }

                for (int i = 0; i < count; ++i)
                {
                    if (_s.Mode == EMode.Read)
                    {
                        // Each transition read here gets this state as its SourceState.
                        m_Transitions.Add(new Transition(this, _s, _includeName));
                    }
                    else
                    {
                        m_Transitions[i].Serialize(_s, _includeName);
                    }
                }
            }
            _s.SerializeEndNode();
        }

        /// <summary>
        /// Linear scan that needs both the transition hash and the target hash to match. A
        /// same-named transition leading to another state does not count.
        /// </summary>
        public bool HasTransition(int _nameHash, int _destHash)
        {
            for (int i = 0; i < Transitions.Count; ++i)
            {
                Transition currentEdge = Transitions[i];
                if (currentEdge.NameHash == _nameHash && currentEdge.TargetStateNameHash == _destHash)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A state machine node. Child machines and states form the tree that FillLookup flattens.
    /// </summary>
    public class StateMachine
    {
        private SharedBaseLib.Core.BBList<StateMachine> m_StateMachines;
        private SharedBaseLib.Core.BBList<State> m_States;

        private readonly AnimatorStateMachineStatic m_StateMachine = null;

        public StateMachine(AnimatorStateMachineStatic _stateMachine, string _name, int _nameHash, StateMachine _parent, int _defaultStateHash)
        {
            m_StateMachine = _stateMachine;
            Name = _name;
            NameHash = _nameHash;
            ParentStateMachine = _parent;
            DefaultStateHash = _defaultStateHash;
            m_StateMachines = new BBList<StateMachine>();
            m_States = new BBList<State>();
        }
        
        internal StateMachine(AnimatorStateMachineStatic _stateMachine, StateMachine _parent, DataSerializerBase _s, bool _includeName)
        {
            m_StateMachine = _stateMachine;
            ParentStateMachine = _parent;
            Serialize(_s, _includeName);
        }

        public string Name { get; private set; }
        public int NameHash { get; private set; }
        public StateMachine ParentStateMachine { get; private set; }
        public BBList<StateMachine> StateMachines { get { return m_StateMachines; } }
        public BBList<State> States { get { return m_States; } }
        public int DefaultStateHash { get; set; }

        /// <summary>
        /// Field order is name, hash, default-state hash, then a node of child machines and then a
        /// node of states. Child machines recurse fully before this machine's states are visited.
        /// </summary>
        internal void Serialize(DataSerializerBase _s, bool _includeName)
        {
            _s.SerializeBeginNode(kStateMachine);
            {
                Name = _includeName ? _s.SerializeString(AnimatorStateMachineStatic.kName, Name) : string.Empty;
                NameHash = _s.SerializeInt(AnimatorStateMachineStatic.kNameHash, NameHash);
                DefaultStateHash = _s.SerializeInt(AnimatorStateMachineStatic.kStateDefaultHash, DefaultStateHash);

                _s.SerializeBeginNode(kStateMachines);
                {
                    int count1 = 0;
                    if (_s.Mode == EMode.Read)
                    {
                        count1 = _s.SerializeItemCount(0);
                        m_StateMachines = new BBList<StateMachine>(count1);
                    }
                    else
                    {
                        count1 = m_StateMachines.Count;
                        _s.SerializeItemCount(count1);
                    }

                    for (int i = 0; i < count1; ++i)
                    {
                        if (_s.Mode == EMode.Read)
                        {
                            // Children share the same owner and get this machine as their parent.
                            m_StateMachines.Add(new StateMachine(m_StateMachine, this, _s, _includeName));
                        }
                        else
                        {
                            m_StateMachines[i].Serialize(_s, _includeName);
                        }
                    }
                }
                _s.SerializeEndNode();

                _s.SerializeBeginNode(kState);
                {
                    int count1 = 0;
                    if (_s.Mode == EMode.Read)
                    {
                        count1 = _s.SerializeItemCount(0);
                        m_States = new BBList<State>(count1);
                    }
                    else
                    {
                        count1 = m_States.Count;
                        _s.SerializeItemCount(count1);
                    }

                    for (int i = 0; i < count1; ++i)
                    {
                        if (_s.Mode == EMode.Read)
                        {
                            m_States.Add(new State(m_StateMachine, this, _s, _includeName));
                        }
                        else
                        {
                            m_States[i].Serialize(_s, _includeName);
                        }
                    }
                }
                _s.SerializeEndNode();
            }
            _s.SerializeEndNode();
        }

        /// <summary>
        /// Depth-first search by reference through all descendants. The machine itself is not a
        /// child of itself, and a machine with no children returns false.
        /// </summary>
        public bool HasChild(AnimatorStateMachineStatic.StateMachine _other)
        {
            bool hasRet = false;

            for (int index = 0; index < StateMachines.Count; ++index)
            {
                if (StateMachines[index] == _other)
                {
                    hasRet = true;
                    break;
                }
                else
                {
                    hasRet = StateMachines[index].HasChild(_other);
                    if (hasRet == true)
                    {
                        break;
                    }
                }
            }

            return (hasRet);
        }

        /// <summary>
        /// Looks in the owner's flattened table of every machine in all layers, not only among this
        /// machine's descendants.
        /// </summary>
        public bool Exists(HashValue _hash)
        {
            return m_StateMachine.StateMachines.ContainsKey(_hash.NameHash);
        }

        /// <summary>
        /// Compares hashes only, like CompareNameHashNoSanityCheck. Neither compares names.
        /// </summary>
        public bool CompareNameHash(HashValue _hash)
        {
            bool hasRet = false;
            if (NameHash == _hash.NameHash)
            {
                hasRet = true;
            }

            return hasRet;
        }

        public bool CompareNameHashNoSanityCheck(HashValue _hash)
        {
            return NameHash == _hash.NameHash;
        }
    }

    /// <summary>
    /// One animator layer, holding a single root state machine that has a null parent.
    /// </summary>
    public class Layer
    {
        private readonly AnimatorStateMachineStatic m_owner;

        internal Layer(AnimatorStateMachineStatic _owner, DataSerializerBase _s, bool _includeName)
        {
            m_owner = _owner;
            Serialize(_s, _includeName);
        }

        internal void Serialize(DataSerializerBase _s, bool _includeName)
        {
            _s.SerializeBeginNode(kLayer);
            {
                if (_s.Mode == EMode.Read)
                {
                    StateMachine = new StateMachine(m_owner, null, _s, _includeName);
                }
                else
                {
                    StateMachine.Serialize(_s, _includeName);
                }
            }
            _s.SerializeEndNode();
        }

        public StateMachine StateMachine { get; set; }
    }

    /// <summary>
    /// Key for StateMachineRoutes. Equality compares the Start and End State instances by
    /// reference, not by hash.
    /// </summary>
    public class StateMachineRoute : IEquatable<StateMachineRoute>
    {
        public StateMachineRoute()
        {
            Start = null;
            End = null;
        }

        public StateMachineRoute(State _start, State _end)
        {
            Start = _start;
            End = _end;
        }

        public State Start { get; set; }
        public State End { get; set; }

        public bool Equals(StateMachineRoute obj)
        {
            if (obj == null)
                return false;

            // Return true if the fields match:
            return (obj.Start == Start) && (obj.End == End);
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to StateMachineRoute return false.
            StateMachineRoute p = obj as StateMachineRoute;
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return Equals(p);
        }

        /// <summary>
        /// XOR of the two name hashes, so equal routes always hash alike. Swapped routes (A,B) and
        /// (B,A) share a hash but are not Equal. With a null Start the hash is just End.NameHash.
        /// </summary>
        public override int GetHashCode()
        {
            if(Start == null)
            {
                return End.NameHash;
            }
            return Start.NameHash ^ End.NameHash;
        }
    }

    /// <summary>
    /// Loads the binary, name-stripped file for _name; for "Hero" that is
    /// ".../Hero_statemachine_strip.bytes". It fetches the file from one fixed asset bundle and
    /// reads it with names excluded, so every Name in the result is empty and all lookups go by
    /// hash.
    /// </summary>
    public AnimatorStateMachineStatic(string _name)
    {
        Profiling.Start("AnimatorStateMachineStatic::ctor", float.MaxValue);
        ControllerName = _name;
        string filename = CreateFileName(_name, true, false);
        var bundle = Main.Instance.GameDB.GetAssetBundleInfo(GlobalGameIDs.Instance.m_animatorCourtesan);
        var file = FensaZa.AssetBundles.AssetBundleManager.Instance.LoadAsset<TextAsset>(bundle, filename);


        uint before = Profiler.GetMonoUsedSize();
        using (MemoryStream stream = new MemoryStream(file.bytes))
        {
            Resources.UnloadAsset(file);

            stream.Position = 0;

            Profiling.Start(_name, float.MaxValue);
            using (DataBinarySerializer serializer = new DataBinarySerializer(stream, EMode.Read))
            {
                Serialize(serializer, false);
            }
            Profiling.Stop();
        }
        Profiling.Stop();

        before = Profiler.GetMonoUsedSize() - before;
    }

    /// <summary>
    /// Returns an empty string for an unknown hash, and also for known states after a load without
    /// names, such as the one the constructor does.
    /// </summary>
    public string GetStateNameByNameHash(int _nameHash)
    {
        string ret = string.Empty;
        State tState = null;
        if (m_States.TryGetValue(_nameHash, out tState))
        {
            ret = tState.Name;
        }
        return ret;
    }

    public string GetTransitionNameByNameHash(int _nameHash)
    {
        string ret = string.Empty;
        Transition tTransition = null;
        if (m_Transitions.TryGetValue(_nameHash, out tTransition))
        {
            ret = tTransition.Name;
        }
        return ret;
    }

    /// <summary>
    /// Returns null when no transition has this hash.
    /// </summary>
    public Transition GetTransition(int _nameHash)
    {
        Transition ret = null;
        m_Transitions.TryGetValue(_nameHash, out ret);
        return ret;
    }

    /// <summary>
    /// For _name "Hero", binary true and names false, this gives
    /// "Assets/RuntimeAssets/Character/controller/Hero_statemachine_strip.bytes". Names true and
    /// binary false gives "..._statemachine.xml".
    /// </summary>
    public static string CreateFileName(string _name, bool _binary, bool _includeNames)
    {
        return ("Assets/RuntimeAssets/Character/controller/" + _name + "_statemachine" + (_includeNames ? string.Empty : "_strip") + "." + (_binary ? "bytes" : "xml"));
    }

    /// <summary>
    /// Counts first, then parameters, then layers. On read, the lookups are filled layer by layer
    /// and the transition targets are resolved last.
    /// </summary>
    public void Serialize(DataSerializerBase _s, bool _includeName)
    {
        bool isReading = _s.Mode == EMode.Read;

        _s.SerializeBeginNode(kRoot);
        {
            if (isReading)
            {
                // These counts, stored as 16-bit values, are only used to presize the
                // dictionaries. FillLookup fills them later while the layers are read.
                m_StateMachines = new BBDictionary<int, StateMachine>(_s.SerializeUInt16("smcount", 0));
                m_States = new BBDictionary<int, State>(_s.SerializeUInt16("stcount", 0));
                m_Transitions = new BBDictionary<int, Transition>(_s.SerializeUInt16("tcount", 0));
            }
            else
            {
                // Write mode first rebuilds the lookups from the current layer trees, so the
                // counts written next match the trees.
                m_States.Clear();
                m_Transitions.Clear();
                m_StateMachines.Clear();
                for (int i = 0; i < m_Layer.Count; ++i)
                {
                    FillLookup(m_Layer[i].StateMachine);
                }

                _s.SerializeUInt16("smcount", (UInt16)m_StateMachines.Count);
                _s.SerializeUInt16("stcount", (UInt16)m_States.Count);
                _s.SerializeUInt16("tcount", (UInt16)m_Transitions.Count);
            }

            Profiling.Start("DefaultParameters", float.MaxValue);
            _s.SerializeBeginNode(kParameters);
            {
                // In write mode the current count is supplied. In read mode the returned value is
                // used to size the new dictionary.
                int count = _s.SerializeItemCount(m_DefaultParameters.Values.Count);
                if (isReading)
                {
                    m_DefaultParameters = new BBDictionary<int, Parameter>(count);
                }

                if (isReading)
                {
                    for (int i = 0; i < count; i++)
                    {
                        Parameter tNewParameter = new Parameter(_s, _includeName);
                        // Keyed by name hash, with the hash read just before it in the same
                        // Parameter node.
                        m_DefaultParameters.Add(tNewParameter.NameHash, tNewParameter);
                    }
                }
                else
                {
                    foreach (var iterator in m_DefaultParameters.Values)
                    {
                        iterator.Serialize(_s, _includeName);
                    }
                }
            }
            _s.SerializeEndNode();
            Profiling.Stop();

            _s.SerializeBeginNode(kLayers);
            {
                // In write mode the layer count is written. In read mode the returned count
                // decides how many layers are read.
                int lcount = _s.SerializeItemCount(m_Layer.Count);
                for (int k = 0; k < lcount; k++)
                {
                    if (isReading)
                    {
                        // Each layer is flattened right after it is read, so the tables accumulate
                        // across layers. A hash already taken by an earlier layer keeps the
                        // earlier object.
                        var layer = new Layer(this, _s, _includeName);
                        m_Layer.Add(layer);
                        
                        Profiling.Start("FillLookup", float.MaxValue);
                        FillLookup(layer.StateMachine);
                        Profiling.Stop();
                    }
                    else
                    {
                        if (k < m_Layer.Count)
                        {
                            m_Layer[k].Serialize(_s, _includeName);
                        }
                    }
                }
            }
            _s.SerializeEndNode();

            Profiling.Start("Finalize", float.MaxValue);
            // Update pointers
            if (isReading == true)
            {
                // This runs only after all layers are loaded, so a target may sit in any layer.
                foreach (var iterator in m_Transitions)
                {
                    iterator.Value.TargetState = m_States[iterator.Value.TargetStateNameHash];
                }
            }
            Profiling.Stop();
        }
        _s.SerializeEndNode();
    }

    /// <summary>
    /// Depth-first walk of one tree: the machine itself, then each child subtree, then its own
    /// states and their transitions. A hash already in a table is skipped, so the first object
    /// visited wins.
    /// </summary>
    private void FillLookup(StateMachine _sm)
    {
        if (!m_StateMachines.ContainsKey(_sm.NameHash))
        {
            m_StateMachines.Add(_sm.NameHash, _sm);
        }

        for (int i = 0; i < _sm.StateMachines.Count; ++i)
        {
            FillLookup(_sm.StateMachines[i]);
        }

        for (int i = 0; i < _sm.States.Count; ++i)
        {
            State state = _sm.States[i];
            if (!m_States.ContainsKey(state.NameHash))
            {
                m_States.Add(state.NameHash, state);
            }

            for (int j = 0; j < state.Transitions.Count; ++j)
            {
                Transition transition = state.Transitions[j];
                if (!m_Transitions.ContainsKey(transition.NameHash))
                {
                    m_Transitions.Add(transition.NameHash, transition);
                }
            }
        }
    }
}
