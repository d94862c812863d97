// Stand-in for the Unity engine's rendering, UI, scene and audio types (UnityEngine, .UI,
// .SceneManagement, .Audio, .Assertions). Nothing is drawn: each keeps the state the scripts set,
// for a host or test to read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Null for a name that no shader exists under.
        public static Shader Find(string name) => shaders.GetValueOrDefault(name);
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count;

        // Host side: shaders are built with the game, so the host names the ones that exist.
        public static Shader Register(string name) => shaders[name] = new Shader { name = name };
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Color color;
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(Shader.PropertyToID(name));
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
        bool ownMaterial;

        // The first read gives this renderer its own copy of its first material.
        public Material material
        {
            get
            {
                if (!ownMaterial) { materials[0] = new Material(materials[0]); ownMaterial = true; }
                return materials[0];
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class CanvasRenderer
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();
        float fadeFrom, fadeTo, fadeStart, fadeDuration;
        bool fading;

        // Fades the alpha from where it is to alpha over duration seconds as frames run.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeStart = Time.time;
            fadeDuration = duration;
            fading = true;
        }

        void Update()
        {
            if (!fading) return;
            float t = (Time.time - fadeStart) / fadeDuration;
            canvasRenderer.SetAlpha(Mathf.Lerp(fadeFrom, fadeTo, t));
            fading = t < 1;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, System.Action> builds = new Dictionary<int, System.Action>();
        static int active;
        static int? pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // At the end of the frame the scene's objects are destroyed and the scene is built again.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        // Host side: scenes are not written, so the host gives the code that builds each one.
        public static void AddToBuild(int sceneBuildIndex, System.Action build) => builds[sceneBuildIndex] = build;

        internal static void EndFrame()
        {
            if (pending is not int index) return;
            pending = null;
            Engine.Clear();
            active = index;
            builds[index]();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Assertions
{
    // The scripts name this namespace and call nothing in it.
    public static class Assert { }
}
