// Stand-in for the Unity engine's cameras, animation, audio, GUI elements and renderer (UnityEngine): not
// the engine. There is no renderer, sound device or art here: drawing and sound do nothing, and a clip
// the animation doesn't hold is a blank one-second placeholder.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main => EngineHost.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Focal => 0.5f * Screen.height / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width * 0.5f + p.x / p.z * Focal, Screen.height * 0.5f + p.y / p.z * Focal, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation *
            new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, Focal));
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips[newName] = clip; }

        public AnimationClip GetClip(string name)
        {
            if (!clips.TryGetValue(name, out AnimationClip clip)) AddClip(clip = new AnimationClip(), name);
            return clip;
        }

        public void CrossFade(string animation) => playing = GetClip(animation).name;
        public void Stop() => playing = null;
        public bool IsPlaying(string name) => playing == name;
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>There is no sound device: nothing plays.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public Color color;
        public Vector2 pixelOffset;
        public int fontSize;
    }

    public sealed class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public sealed class ParticleSystem : Component
    {
        public float startSize = 1f;
    }

    public class Texture : Object { }
    public sealed class Texture2D : Texture { }
    public sealed class RenderTexture : Texture { }
    public sealed class Shader : Object { }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(Shader shader) { }
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
    }

    /// <summary>There is no renderer: a blit draws nothing.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
