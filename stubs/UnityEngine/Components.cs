// Stand-in for the engine's plain components and assets: renderers, lights, cameras, the animator
// (parameters and triggers only, no clips), audio, the legacy particle emitter, sprites and
// ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Light : Behaviour
    {
        public int cullingMask = -1;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public bool isInitialized { get { return gameObject.activeInHierarchy; } }

        /// <summary>
        /// A trigger stays set here; the engine resets it when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        // Audio plays in real time, whatever the time scale.
        public bool isPlaying { get { return Time.realtimeSinceStartup < playingUntil; } }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot) playingUntil = Math.Max(playingUntil, Time.realtimeSinceStartup + oneShot.length);
        }
    }

    // The engine's legacy particle emitter: Emit() adds particles, emit turns continuous emission on.
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public int particleCount;

        /// <summary>
        /// Adds one particle; the engine's Emit() adds a random number from minEmission to
        /// maxEmission.
        /// </summary>
        public void Emit() { particleCount++; }
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            // The engine leaves a new instance's name empty; here it gets the type name.
            so.name = type.Name;
            return so;
        }
    }
}
