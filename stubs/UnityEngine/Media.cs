// Stand-in for the Unity engine (UnityEngine): audio, animation and particles as recorders: they keep the state
// the scripts set and what was played, for tests to read; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { public float length { get; set; } = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> OneShots = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float lowpassResonanceQ { get; set; } = 1f;
    }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip?.length ?? 1f; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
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
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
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
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        public void Sample() { }
        public bool isPlaying { get { return playing != null && IsPlaying(playing); } }
        public bool IsPlaying(string name)
        {
            if (playing != name) return false;
            AnimationState s = this[name];
            return s.speed == 0 || (Time.time - startedAt) * Math.Abs(s.speed) < s.length;
        }
        public int GetClipCount() { return states.Count; }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
    }

    // Animator: records what the scripts ask of it; GetCurrentAnimatorStateInfo(0).IsName answers for the last played state.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public readonly List<string> Played = new List<string>();
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        public readonly Dictionary<string, int> Ints = new Dictionary<string, int>();
        public readonly Dictionary<int, float> LayerWeights = new Dictionary<int, float>();
        string current;
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Played.Add(stateName); current = stateName; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { Triggers.Remove(name); }
        public void SetBool(string name, bool value) { Bools[name] = value; }
        public bool GetBool(string name) { return Bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { Floats[name] = value; }
        public float GetFloat(string name) { return Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { Ints[name] = value; }
        public void SetLayerWeight(int layerIndex, float weight) { LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return LayerWeights.TryGetValue(layerIndex, out float w) ? w : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = current }; }
        public void Rebind() { }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public int Emitted { get; private set; }
        public float SimulatedTime { get; private set; }
        public float time { get; set; }
        public int particleCount { get { return Emitted; } }
        readonly MainModule mainModule = new MainModule();
        readonly EmissionModule emissionModule = new EmissionModule();
        public MainModule main { get { return mainModule; } }
        public EmissionModule emission { get { return emissionModule; } }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(); }
        public void Clear() { Emitted = 0; }
        public void Emit(int count) { Emitted += count; }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart) { SimulatedTime = restart ? t : SimulatedTime + t; time = SimulatedTime; }
        public bool IsAlive() { return isPlaying || Emitted > 0; }

        // Modules are handles onto the system, as in Unity: a copy still changes the system.
        public class MainModule
        {
            public MinMaxGradient startColor { get; set; }
            public MinMaxCurve startSize { get; set; }
            public MinMaxCurve startSpeed { get; set; }
            public MinMaxCurve startLifetime { get; set; }
            public float duration { get; set; } = 5f;
            public bool loop { get; set; } = true;
            public float simulationSpeed { get; set; } = 1f;
            public int maxParticles { get; set; } = 1000;
        }
        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }
}
