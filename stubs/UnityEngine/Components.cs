// Stands in for part of the Unity engine: the built-in components the scripts drive (Animator,
// AudioSource, ParticleSystem, CanvasGroup, Canvas). Calls are accepted and their state kept;
// nothing is animated, played or drawn.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        internal string state;

        public void Play(string stateName) { state = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public void StopPlayback() { }
    }

    public class AudioBehaviour : Behaviour { }

    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        internal bool playing;

        public void Play() { playing = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        internal bool playing;

        public void Play() { playing = true; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    public class Canvas : Behaviour { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }
}
