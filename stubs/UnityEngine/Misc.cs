// Stand-in for UnityEngine's animation, audio, light, renderer, particle and scene types and the
// HideInInspector attribute: they keep their values; nothing is drawn, played or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2
    }

    public enum TextAnchor
    {
        MiddleLeft = 3
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class AnimationClip : Object
    {
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;

        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        internal List<AnimationState> states = new List<AnimationState>();
        internal bool playing;

        public Animation()
        {
            clip = GetClip("Default");
        }

        public AnimationClip clip { get; set; }

        // Any clip asked for exists: a missing one is made blank.
        public AnimationClip GetClip(string name)
        {
            // A name that is not found gives a new blank clip in this stub, unlike Unity, where
            // GetClip returns null.
            AnimationState state = states.Find(s => s.clip.name == name);
            if (state is null)
            {
                states.Add(state = new AnimationState { clip = new AnimationClip { name = name } });
            }
            return state.clip;
        }

        public bool Play() => playing = !(clip is null);

        public void Stop() => playing = false;

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        private float vol = 1f;
        internal bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        public void Play() => playing = true;
        public void Pause() => playing = false;
        public void Stop() => playing = false;

        /// <summary>
        /// Empty in this stub; Unity makes a temporary audio source at the position, plays the clip
        /// and then destroys it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
        }
    }

    public class Light : Behaviour
    {
        /// <summary>
        /// A double here, where Unity's Light.intensity is a float.
        /// </summary>
        public double intensity { get; set; } = 1.0;
    }

    public class Renderer : Component
    {
        internal Material[] mats = { new Material(), new Material() };
        [NonSerialized] private bool own;

        public Material[] materials => Own();

        public Material material
        {
            get { return Own()[0]; }
            set { Own()[0] = value; }
        }

        // As in Unity, the first use gives this renderer its own copies of its materials.
        private Material[] Own()
        {
            if (!own)
            {
                own = true;
                mats = Array.ConvertAll(mats, m => m is null ? null : new Material(m));
            }
            return mats;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class ParticleSystem : Component
    {
        internal bool playing;

        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;

        public void Play() => playing = true;
        public void Stop() => playing = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Always 0 in this stub; Unity gives the active scene's index in the build settings.
        /// </summary>
        public int buildIndex => 0;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
