// Stand-in for the engine's cameras, animation, audio, particles, line renderers and assets
// (Sprite, AudioClip, Shader, Cubemap placeholders). The renderer draws nothing: render calls are
// recorded. Written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Shader : Object { }

    public class Cubemap : Object
    {
        /// <summary>How many times a camera rendered into this cubemap.</summary>
        public int RenderCount { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1f;
    }

    /// <summary>Named clips; it plays nothing over time, so Rewind has nothing to rewind.</summary>
    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips[newName] = clip;
            states[newName] = new AnimationState();
        }

        public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out var c) ? c : null; }
        public AnimationState this[string name] { get { return states.TryGetValue(name, out var s) ? s : null; } }
        public bool Play() { return clip != null; }
        public void Rewind() { }
    }

    /// <summary>Keeps the parameters that scripts set; triggers read as bools. It plays nothing, so StopPlayback has nothing to stop.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public void SetTrigger(string name) { parameters[name] = 1; }
        public void ResetTrigger(string name) { parameters[name] = 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void Rebind() { parameters.Clear(); }
        public void StopPlayback() { }
    }

    /// <summary>Plays its clip for the clip's length (over pitch) of real time.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] private float endTime = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;

        public bool isPlaying { get { return Time.realtimeSinceStartup < endTime; } }

        public void Play()
        {
            endTime = Time.realtimeSinceStartup + (clip == null ? 0f : clip.length / Math.Abs(pitch));
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent { get; internal set; }
    }

    /// <summary>Emit sends each particle straight along the forward axis; what it hits is a collision event.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] private List<KeyValuePair<GameObject, ParticleCollisionEvent>> collisions = new List<KeyValuePair<GameObject, ParticleCollisionEvent>>();
        const float maxDistance = 100f;
        public bool isPlaying = true;

        public void Stop() { isPlaying = false; }

        public void Emit(int count)
        {
            collisions.Clear();
            for (int i = 0; i < count; i++)
            {
                if (!Physics.Raycast(new Ray(transform.position, transform.forward), out var hit, maxDistance, ~0, false)) continue;
                var other = hit.collider.gameObject;
                collisions.Add(new KeyValuePair<GameObject, ParticleCollisionEvent>(other, new ParticleCollisionEvent { colliderComponent = hit.collider }));
                EngineHost.Send(gameObject, "OnParticleCollision", other);
                if (!other.destroyed) EngineHost.Send(other, "OnParticleCollision", gameObject);
            }
        }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            foreach (var pair in collisions)
                if (pair.Key == go) collisionEvents.Add(pair.Value);
            return collisionEvents.Count;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>
        /// Read-only here and always the whole screen's width over its height, while Unity's camera
        /// aspect can be set and follows the camera's viewport.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(0.5f + p.x / (halfHeight * aspect) / 2f, 0.5f + p.y / halfHeight / 2f, p.z);
        }

        public void SetReplacementShader(Shader shader, string replacementTag) { }

        public bool RenderToCubemap(Cubemap cubemap)
        {
            cubemap.RenderCount++;
            return true;
        }
    }
}
