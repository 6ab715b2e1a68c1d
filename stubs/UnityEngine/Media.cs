// Stand-in for Unity's engine (UnityEngine), which does not run here: cameras as plain
// orthographic views, renderers, animations and sounds. Nothing is drawn or played; each keeps
// the state the game's scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic view through the camera's own position and rotation:
    /// orthographicSize world units from the centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public int pixelWidth = 800;
        public int pixelHeight = 480;
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5;

        float PixelsPerUnit { get { return pixelHeight / 2f / orthographicSize; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(pixelWidth / 2f + local.x * PixelsPerUnit, pixelHeight / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit, (position.y - pixelHeight / 2f) / PixelsPerUnit, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public enum WrapMode { Once, Loop, PingPong, ClampForever }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public string playing;
        private Dictionary<string, AnimationState> states;

        public AnimationState this[string name]
        {
            get
            {
                if (states == null) states = new Dictionary<string, AnimationState>();
                if (!states.ContainsKey(name)) states[name] = new AnimationState();
                return states[name];
            }
        }

        public void CrossFade(string name)
        {
            playing = name;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}
