// Stand-in for UnityEngine's Animator: keeps parameters and the current state of each layer; the
// state's normalizedTime advances with game time and its clip events (data: States) are sent as
// messages at their normalized times. Root motion moves forward along the ground at the "Speed"
// parameter: the object's OnAnimatorMove receives it if it has one, else applyRootMotion moves the
// transform.
// Data members (stand-in only): Layers, States, AddState, AddStateEvent, AddBoolState.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps parameters and per-layer states and advances them each frame, but with no clips,
    /// avatar or transitions. State changes happen at once, keyed by a bound bool name. Root
    /// motion, bones and IK positions are made up from a parameter and fixed offsets. Unity's
    /// Animator instead evaluates transitions and blends in its update, and reads root motion,
    /// bones and IK from the clips and the humanoid avatar.
    /// </summary>
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        // A state of the controller: its clip length, looping, the bool parameter that enters it
        // (when set true) and the events of its clip.
        [Serializable]
        public class StateDef
        {
            public string Name;
            public float Length = 1f;
            public bool Loop;
            public string BoolParameter;
            public List<StateEvent> Events = new List<StateEvent>();
        }

        [Serializable]
        public class StateEvent
        {
            public float NormalizedTime;
            public string Function;
            public string StringParameter;
        }

        [Serializable]
        class LayerState
        {
            public string State = "";
            public float NormalizedTime;
            public float Previous;
            public string ReturnTo = "";   // the looping state a one-shot state goes back to
        }

        static readonly List<Animator> animators = new List<Animator>();
        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();
        static readonly Dictionary<Type, bool> hasAnimatorMove = new Dictionary<Type, bool>();

        public bool applyRootMotion;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public List<string> Layers = new List<string> { "Base Layer" };
        public List<StateDef> States = new List<StateDef>();

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, float> floatSpeeds = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly List<LayerState> current = new List<LayerState>();
        readonly Dictionary<int, Transform> bones = new Dictionary<int, Transform>();
        Vector3 _deltaPosition;

        // --- data ---

        public void AddState(string state, float length, bool loop)
        {
            StateDef def = Def(state, true);
            def.Length = length;
            def.Loop = loop;
        }

        public void AddStateEvent(string state, float normalizedTime, string function, string stringParameter)
        {
            Def(state, true).Events.Add(new StateEvent { NormalizedTime = normalizedTime, Function = function, StringParameter = stringParameter });
        }

        public void AddBoolState(string parameter, string state)
        {
            Def(state, true).BoolParameter = parameter;
        }

        StateDef Def(string state, bool create)
        {
            foreach (StateDef d in States)
                if (d.Name == state)
                    return d;
            if (!create)
                return null;
            StateDef def = new StateDef { Name = state };
            States.Add(def);
            return def;
        }

        // --- parameters ---

        // A stable hash of the name (CRC-32); the name is kept so Play(hash) finds the state again.
        public static int StringToHash(string name)
        {
            if (name == null)
                name = "";
            uint crc = 0xffffffff;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
            }
            int hash = (int)(crc ^ 0xffffffff);
            hashNames[hash] = name;
            return hash;
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id)
        {
            float v;
            return floats.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
            floatSpeeds[id] = 0f;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            SetFloat(StringToHash(name), value, dampTime, deltaTime);
        }

        // Moves the value toward `value`, reaching it in about dampTime.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float v;
            floatSpeeds.TryGetValue(id, out v);
            floats[id] = Mathf.SmoothDamp(GetFloat(id), value, ref v, dampTime, float.PositiveInfinity, deltaTime);
            floatSpeeds[id] = v;
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool v;
            return bools.TryGetValue(id, out v) && v;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value)
        {
            bool before = GetBool(id);
            bools[id] = value;
            // Entering the bound state right here, when the bool is set, differs from Unity, where
            // a bool only feeds transition conditions that are checked during the animator's
            // update.
            if (value && !before)
                EnterBoolState(id);
        }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int v;
            return ints.TryGetValue(id, out v) ? v : 0;
        }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { ints[id] = value; }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id)
        {
            bools[id] = true;
            if (EnterBoolState(id))
                bools[id] = false;
        }

        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { bools[id] = false; }

        bool EnterBoolState(int id)
        {
            foreach (StateDef d in States)
            {
                if (!string.IsNullOrEmpty(d.BoolParameter) && StringToHash(d.BoolParameter) == id)
                {
                    Play(d.Name, -1, 0f);
                    return true;
                }
            }
            return false;
        }

        // --- states ---

        public int layerCount
        {
            get { return Layers.Count; }
        }

        public string GetLayerName(int layerIndex)
        {
            return layerIndex >= 0 && layerIndex < Layers.Count ? Layers[layerIndex] : null;
        }

        public int GetLayerIndex(string layerName)
        {
            return Layers.IndexOf(layerName);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        // "Layer.State" names its layer; a plain state goes to the given layer (base layer for -1).
        // Without a normalizedTime a state already playing goes on, another starts from 0.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (string.IsNullOrEmpty(stateName))
                return;
            string state = stateName;
            int dot = stateName.IndexOf('.');
            if (dot > 0 && Layers.Contains(stateName.Substring(0, dot)))
            {
                layer = Layers.IndexOf(stateName.Substring(0, dot));
                state = stateName.Substring(dot + 1);
            }
            else if (dot > 0 && Def(stateName, false) == null && layer < 0)
            {
                // Unity's Animator never adds layers at run time; this stub creates them, both for
                // an unknown layer prefix and when the layer index is past the last layer.
                Layers.Add(stateName.Substring(0, dot));
                layer = Layers.Count - 1;
                state = stateName.Substring(dot + 1);
            }
            if (layer < 0)
                layer = 0;
            while (Layers.Count <= layer)
                Layers.Add("Layer " + Layers.Count);
            LayerState ls = Layer(layer);
            if (ls.State == state && float.IsNegativeInfinity(normalizedTime))
                return;
            if (ls.State != state && Loops(ls.State))
                ls.ReturnTo = ls.State;
            ls.State = state;
            ls.NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            ls.Previous = ls.NormalizedTime - 1E-6f;
        }

        // States without data loop (they stay until another is played).
        bool Loops(string state)
        {
            StateDef def = Def(state, false);
            return def == null || def.Loop;
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, float.NegativeInfinity);
        }

        public void Play(int stateNameHash, int layer)
        {
            Play(stateNameHash, layer, float.NegativeInfinity);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string name;
            if (hashNames.TryGetValue(stateNameHash, out name))
                Play(name, layer, normalizedTime);
        }

        LayerState Layer(int layer)
        {
            while (current.Count <= layer)
                current.Add(new LayerState());
            return current[layer];
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (layerIndex < 0 || layerIndex >= current.Count || current[layerIndex].State == "")
                return info;
            LayerState ls = current[layerIndex];
            StateDef def = Def(ls.State, false);
            string layerName = GetLayerName(layerIndex) ?? "Base Layer";
            info.m_FullPath = StringToHash(layerName + "." + ls.State);
            info.m_Name = StringToHash(ls.State);
            info.m_NormalizedTime = ls.NormalizedTime;
            info.m_Length = def != null ? def.Length : 1f;
            info.m_Loop = def != null && def.Loop;
            return info;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            // Always empty here, and IsInTransition is always false, because this stub never
            // blends between states; Unity reports the state being transitioned to while a
            // transition runs.
            return new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        // --- root motion, IK, bones ---

        public Vector3 deltaPosition
        {
            get { return _deltaPosition; }
        }

        public Quaternion deltaRotation
        {
            // Always identity here; Unity gives the rotation that the clip's root motion made this
            // frame.
            get { return Quaternion.identity; }
        }

        public Vector3 rootPosition
        {
            get { return transform.position + _deltaPosition; }
            set { transform.position = value; }
        }

        public Quaternion rootRotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // Hands and feet stand a little off the body.
        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            return transform.position + transform.rotation * GoalOffset(goal);
        }

        public Quaternion GetIKRotation(AvatarIKGoal goal)
        {
            return transform.rotation;
        }

        /// <summary>
        /// These do nothing in this stub, so GetIKPosition and GetIKRotation never reflect a goal
        /// that was set; Unity applies IK goals set during OnAnimatorIK.
        /// </summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }

        static Vector3 GoalOffset(AvatarIKGoal goal)
        {
            switch (goal)
            {
                case AvatarIKGoal.LeftFoot: return new Vector3(-0.1f, 0.05f, 0f);
                case AvatarIKGoal.RightFoot: return new Vector3(0.1f, 0.05f, 0f);
                case AvatarIKGoal.LeftHand: return new Vector3(-0.3f, 1f, 0.1f);
                default: return new Vector3(0.3f, 1f, 0.1f);
            }
        }

        // The bone's transform: a child of that name (made when missing); none for LastBone.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            // Where Unity returns null for a bone the humanoid avatar lacks, this stub finds a
            // child named after the enum value or creates one at a fixed offset, so every id below
            // LastBone gets a bone.
            if (humanBoneId < 0 || humanBoneId >= HumanBodyBones.LastBone)
                return null;
            Transform bone;
            if (bones.TryGetValue((int)humanBoneId, out bone) && bone != null)
                return bone;
            string name = humanBoneId.ToString();
            bone = FindDeep(transform, name);
            if (bone == null)
            {
                GameObject go = new GameObject(name);
                bone = go.transform;
                bone.SetParent(transform, false);
                bone.localPosition = BoneOffset(humanBoneId);
            }
            bones[(int)humanBoneId] = bone;
            return bone;
        }

        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform child in t.ChildList())
            {
                if (child.name == name)
                    return child;
                Transform found = FindDeep(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static Vector3 BoneOffset(HumanBodyBones bone)
        {
            switch (bone)
            {
                case HumanBodyBones.LeftFoot:
                case HumanBodyBones.LeftToes: return GoalOffset(AvatarIKGoal.LeftFoot);
                case HumanBodyBones.RightFoot:
                case HumanBodyBones.RightToes: return GoalOffset(AvatarIKGoal.RightFoot);
                case HumanBodyBones.LeftHand: return GoalOffset(AvatarIKGoal.LeftHand);
                case HumanBodyBones.RightHand: return GoalOffset(AvatarIKGoal.RightHand);
                case HumanBodyBones.Head:
                case HumanBodyBones.Jaw:
                case HumanBodyBones.LeftEye:
                case HumanBodyBones.RightEye: return new Vector3(0f, 1.6f, 0f);
                case HumanBodyBones.Neck: return new Vector3(0f, 1.5f, 0f);
                case HumanBodyBones.Chest: return new Vector3(0f, 1.3f, 0f);
                default: return new Vector3(0f, 1f, 0f);
            }
        }

        // --- the frame ---

        internal override void OnAddedToGameObject()
        {
            animators.Add(this);
        }

        internal override void OnDestroyedInternal()
        {
            animators.Remove(this);
        }

        // Once a frame after Update: advance states, send due clip events, then root motion.
        internal static void UpdateAll(float dt)
        {
            foreach (Animator a in animators.ToArray())
                if (!a.destroyed && a.enabled && a.gameObject != null && a.gameObject.activeInHierarchy)
                    a.Step(dt);
        }

        void Step(float dt)
        {
            float t = dt * speed;
            for (int layer = 0; layer < current.Count; layer++)
            {
                LayerState ls = current[layer];
                if (ls.State == "")
                    continue;
                string state = ls.State;
                StateDef def = Def(state, false);
                float length = def != null && def.Length > 0f ? def.Length : 1f;
                ls.Previous = ls.NormalizedTime;
                ls.NormalizedTime += t / length;
                if (def == null)
                    continue;
                SendEvents(ls, def, ls.Previous, ls.NormalizedTime);
                if (!def.Loop && ls.State == state && ls.NormalizedTime >= 1f)
                {
                    // A one-shot state ends: back to the looping state it left.
                    ls.State = ls.ReturnTo;
                    // Unity holds a non-looping state on its end until a transition leaves it;
                    // this stub switches back to the remembered looping state instead.
                    ls.NormalizedTime = 0f;
                    ls.Previous = -1E-6f;
                }
            }

            // Root motion here comes only from the "Speed" parameter along the flattened forward
            // direction, with no rotation; Unity takes it from the clips' root motion.
            _deltaPosition = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized * GetFloat("Speed") * dt;
            if (HasAnimatorMove(gameObject))
                gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
            else if (applyRootMotion)
                transform.position += _deltaPosition;
        }

        // Events whose time lies in (from, to]; a looping state sends them again each cycle.
        void SendEvents(LayerState ls, StateDef def, float from, float to)
        {
            foreach (StateEvent e in def.Events.ToArray())
            {
                int first = def.Loop ? (int)Math.Floor(from - e.NormalizedTime) + 1 : 0;
                int last = def.Loop ? (int)Math.Floor(to - e.NormalizedTime) : 0;
                for (int k = first; k <= last; k++)
                {
                    float at = e.NormalizedTime + k;
                    if (at <= from || at > to)
                        continue;
                    gameObject.SendMessage(e.Function, e.StringParameter, SendMessageOptions.DontRequireReceiver);
                    if (ls.State != def.Name || destroyed)
                        return;
                }
            }
        }

        static bool HasAnimatorMove(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Type type = mb.GetType();
                bool has;
                if (!hasAnimatorMove.TryGetValue(type, out has))
                {
                    has = Messages.FindNoArg(type, "OnAnimatorMove") != null;
                    hasAnimatorMove[type] = has;
                }
                if (has)
                    return true;
            }
            return false;
        }
    }
}
