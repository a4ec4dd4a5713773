// Stand-in for the Unity engine's sprites, text, animation, particles and sound: they keep their
// state for the host to show; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named blank placeholder of a size in world units.</summary>
    public class Sprite : Object
    {
        internal readonly Vector2 size;
        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipY;
    }

    public class MeshRenderer : Component
    {
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AnimationState
    {
        readonly Animation animation;
        readonly int index;
        internal AnimationState(Animation animation, int index) { this.animation = animation; this.index = index; }
        public float speed { get => animation.speeds[index]; set => animation.speeds[index] = value; }
    }

    public class Animation : Behaviour
    {
        internal List<string> clips = new List<string>();
        internal List<float> speeds = new List<float>();

        /// <summary>The clip playing now, or null.</summary>
        public string playing { get; private set; }

        /// <summary>Adds a clip by name; the first one is the default clip.</summary>
        public void AddClip(string clipName)
        {
            clips.Add(clipName);
            speeds.Add(1);
        }

        public AnimationState this[string clipName] => clips.Contains(clipName) ? new AnimationState(this, clips.IndexOf(clipName)) : null;

        public bool Play() => Play(clips[0]);

        public bool Play(string clipName)
        {
            playing = clips.Contains(clipName) ? clipName : null;
            return playing != null;
        }

        public void Stop() => playing = null;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
