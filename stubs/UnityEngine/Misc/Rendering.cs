// Stand-in for the Unity engine (Camera, renderers, sprites, materials, particles, CanvasGroup, Gizmos, GUI): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // A fixed 1920x1080 screen showing 10 world units of height (108 pixels a unit) centred on the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Camera rotation, projection and the real screen size are ignored.
            var c = transform.position;
            return new Vector3(960 + (position.x - c.x) * 108, 540 + (position.y - c.y) * 108, position.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / 1920, position.y / 1080, position.z);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public static class GUI
    {
        public static bool enabled = true;
    }

    public class GUIContent { }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Gizmos calls draw nothing; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied into dest, unlike Unity's Blit.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
    }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class Sprite : Object { }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public SpriteMaskInteraction maskInteraction;
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// isPlaying stays true from Play until Stop; in Unity a non-looping system stops playing
        /// after its duration once its particles are gone.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
