// Stand-in for the Unity engine's Animator (UnityEngine): no blending or transitions, only the states
// that a controller names, their normalized time, and the parameters that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float, Int, Bool, Trigger }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public int nameHash => Animator.StringToHash(name);
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float length;
        public float normalizedTime;
    }

    /// <summary>What the controller asset gives: states per layer (the first one is the default) and the parameters.</summary>
    public class AnimatorController
    {
        public (string name, float length)[][] layers;
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
    }

    public class Animator : Component
    {
        public AnimatorController controller;
        public float speed = 1;
        int[] state;
        float[] time;
        bool reset;
        readonly Dictionary<int, float> values = new Dictionary<int, float>();

        public static int StringToHash(string name)
        {
            int hash = unchecked((int)2166136261);
            foreach (char c in name) hash = unchecked((hash ^ c) * 16777619);
            return hash;
        }

        public bool isInitialized => controller != null && gameObject.activeInHierarchy;
        public int layerCount => controller.layers.Length;
        public AnimatorControllerParameter[] parameters => controller.parameters;

        /// <summary>Back to each layer's first state and the parameters' defaults.</summary>
        public void Rebind()
        {
            reset = false;
            state = null;
            values.Clear();
        }

        // The engine loses the pose of an object that is switched off.
        void OnDisable() => reset = true;
        void OnEnable() { if (reset) Rebind(); }

        void Ready()
        {
            if (state != null) return;
            state = new int[layerCount];
            time = new float[layerCount];
        }

        int Find(int layer, int hash) => Array.FindIndex(controller.layers[layer], s => StringToHash(s.name) == hash);

        public bool HasState(int layer, int stateID) => Find(layer, stateID) >= 0;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Play(StringToHash(stateName), layer, normalizedTime);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
        {
            Ready();
            // Layer -1 means layer 0 here; Unity then plays the first state with that name on any
            // layer.
            layer = Math.Max(layer, 0);
            int found = Find(layer, stateNameHash);
            // An unknown state is ignored silently; Unity logs a warning that it could not be
            // found.
            if (found < 0) return;
            state[layer] = found;
            time[layer] = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            Ready();
            var s = controller.layers[layer][state[layer]];
            return new AnimatorStateInfo { shortNameHash = StringToHash(s.name), length = s.length, normalizedTime = time[layer] };
        }

        public void Update(float deltaTime)
        {
            Ready();
            for (int i = 0; i < state.Length; i++) time[i] += deltaTime * speed / controller.layers[i][state[i]].length;
        }

        public void SetFloat(int id, float value) => values[id] = value;
        /// <summary>
        /// Any id is stored and read here; for a parameter the controller lacks, Unity logs a
        /// warning instead.
        /// </summary>
        public float GetFloat(int id) => values.GetValueOrDefault(id);
        public void SetBool(int id, bool value) => values[id] = value ? 1 : 0;
        public bool GetBool(int id) => GetFloat(id) != 0;
        public void SetInteger(int id, int value) => values[id] = value;
        public int GetInteger(int id) => (int)GetFloat(id);
        /// <summary>
        /// The trigger stays set until ResetTrigger; Unity also clears it when a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(int id) => SetBool(id, true);
        public void ResetTrigger(int id) => SetBool(id, false);
    }
}
