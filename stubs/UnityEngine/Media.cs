// Stand-in for the Unity engine (UnityEngine): audio, animation and particles as recorders: they keep the state
// the scripts set and what was played, for tests to read; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> OneShots = new List<AudioClip>();
        /// <summary>
        /// Unlike Unity, which clears isPlaying once the clip ends, isPlaying here stays true until
        /// Stop is called. With no clip, it stays false.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
        /// <summary>
        /// The volumeScale argument is ignored; the clip is only recorded in OneShots.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float lowpassResonanceQ { get; set; } = 1f;
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// In Unity, length is read-only and comes from the clip's keys; here it can be set and
        /// starts at 1.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip?.length ?? 1f; } }
        public bool enabled { get; set; }
    }

    // Legacy Animation: Play records the clip by name; IsPlaying tells whether it is the one last played
    // and has not run past its length.
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public readonly List<string> Played = new List<string>();
        string playing;
        float startedAt;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get
            {
                // Unity gives null for a state name it does not know; this stub makes and keeps a
                // new state.
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
                return s;
            }
        }
        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, clip = clip }; }
        public bool Play() { return clip != null ? Play(clip.name ?? "") : false; }
        public bool Play(string animation)
        {
            Played.Add(animation);
            playing = animation; startedAt = Time.time;
            AnimationState s = this[animation];
            s.enabled = true;
            if (s.speed >= 0) s.time = 0;
            return true;
        }
        public bool IsPlaying(string name)
        {
            if (playing != name) return false;
            AnimationState s = this[name];
            return s.speed == 0 || (Time.time - startedAt) * Math.Abs(s.speed) < s.length;
        }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    // Animator: records what the scripts ask of it; GetCurrentAnimatorStateInfo(0).IsName answers for the last played state.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public readonly List<string> Played = new List<string>();
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        public readonly Dictionary<int, float> LayerWeights = new Dictionary<int, float>();
        string current;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        /// <summary>
        /// The layer and normalizedTime arguments are ignored.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Played.Add(stateName); current = stateName; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void SetBool(string name, bool value) { Bools[name] = value; }
        public void SetFloat(string name, float value) { Floats[name] = value; }
        public void SetLayerWeight(int layerIndex, float weight) { LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return LayerWeights.TryGetValue(layerIndex, out float w) ? w : 0f; }
        /// <summary>
        /// The layerIndex argument is ignored, so every layer reports the last state played.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = current }; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public int Emitted { get; private set; }
        public float SimulatedTime { get; private set; }
        public float time { get; set; }
        readonly MainModule mainModule = new MainModule();
        readonly EmissionModule emissionModule = new EmissionModule();
        public MainModule main { get { return mainModule; } }
        public EmissionModule emission { get { return emissionModule; } }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Emit(int count) { Emitted += count; }
        /// <summary>
        /// The withChildren argument is ignored.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { SimulatedTime = restart ? t : SimulatedTime + t; time = SimulatedTime; }

        // Modules are handles onto the system, as in Unity: a copy still changes the system.
        public class MainModule
        {
            public MinMaxGradient startColor { get; set; }
        }
        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
