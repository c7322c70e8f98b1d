// Stand-in for the Unity engine, not Unity itself: sound, animation, physics and UI components. They make no
// sound, motion or picture; they remember what plays and what shows.

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>Plays its clip whenever its object becomes active.</summary>
        public bool playOnAwake;

        public bool isPlaying { get; private set; }

        /// <summary>A source on an inactive object can't play.</summary>
        public void Play() => isPlaying = clip != null && gameObject.activeInHierarchy;
        public void Stop() => isPlaying = false;

        internal override void Enabled(bool enabled)
        {
            if (!enabled)
                Stop();
            else if (playOnAwake)
                Play();
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animation : Component
    {
        public AnimationClip clip;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class WheelCollider : Collider { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0f, 0f, 0f);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Toggle : Component
    {
        public bool isOn = true;
    }
}
