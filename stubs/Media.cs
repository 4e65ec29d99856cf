// Stand-in for Unity (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// UnityEngine.SceneManagement): cameras, renderers, textures, sounds, UI values, scene loading, Android
// classes. Not the project's code: nothing is drawn or played, cameras and sounds are numbers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Maps through its position and rotation as an orthographic view, whatever orthographic says.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Imitates Unity's rendering, audio, UI, scene and Android types as plain data: cameras
        /// map points by arithmetic, and sounds, animations and pixels are only recorded.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var _go in UnityPlayer.sObjects)
                    if (_go.tag == "MainCamera" && _go.activeInHierarchy && _go.GetComponent<Camera>() is Camera _cam) return _cam;
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 _local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((_local.x / HalfWidth + 1) * Screen.width / 2, (_local.y / orthographicSize + 1) * Screen.height / 2, _local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var _local = new Vector3((position.x * 2 / Screen.width - 1) * HalfWidth, (position.y * 2 / Screen.height - 1) * orthographicSize, position.z);
            return transform.position + transform.rotation * _local;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), transform.forward);
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source) { mColors = new Dictionary<string, Color>(source.mColors); name = source.name; }
        public void SetColor(string name, Color value) { mColors[name] = value; }
        public Color GetColor(string name) { return mColors.TryGetValue(name, out var _c) ? _c : Color.white; }
    }

    /// <summary>Reading materials gives this renderer its own copies, as Unity does.</summary>
    public class Renderer : Component
    {
        Material[] mMaterials = { new Material() };
        bool mOwn;
        public Material material { get { return materials[0]; } }
        public Material[] materials
        {
            get
            {
                if (!mOwn) mMaterials = Array.ConvertAll(mMaterials, _m => new Material(_m));
                mOwn = true;
                return mMaterials;
            }
            set { mMaterials = value; mOwn = false; }
        }

        internal override Component CloneComponent()
        {
            var _copy = (Renderer)base.CloneComponent();
            _copy.mOwn = false;
            return _copy;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Texture2D : Object
    {
        Color[] mPixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; mPixels = new Color[width * height]; }
        bool Inside(int _x, int _y) { return _x >= 0 && _y >= 0 && _x < width && _y < height; }
        public void SetPixel(int x, int y, Color color) { if (Inside(x, y)) mPixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return mPixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        public void SetPixels(Color[] colors) { colors.CopyTo(mPixels, 0); }
        /// <summary>
        /// Does nothing here, unlike Unity, which uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        internal string mState;
        public void Play(string stateName) { mState = stateName; }
    }

    /// <summary>Stopped once its duration has passed since it was shown.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        internal float mShownAt;
        public bool isStopped { get { return Time.time - mShownAt >= duration; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip lastPlayed;
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AsyncOperation
    {
        internal string mScene;
        internal int mFrame;
        public bool allowSceneActivation;
        /// <summary>0.9 from the frame after the call while the scene is held back.</summary>
        public float progress { get { return UnityPlayer.sFrame > mFrame ? 0.9f : 0; } }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>Reaches the stand-in class of that full name and calls its static methods.</summary>
    public class AndroidJavaClass
    {
        Type mType;

        public AndroidJavaClass(string className)
        {
            foreach (var _asm in AppDomain.CurrentDomain.GetAssemblies())
                mType = mType ?? _asm.GetType(className);
            if (mType == null) throw new AndroidJavaException("ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var _m = mType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            // Methods are picked by name and argument count only, unlike Unity's, which match the
            // Java signature; an overloaded name makes GetMethod throw AmbiguousMatchException.
            if (_m == null || _m.GetParameters().Length != args.Length)
                throw new AndroidJavaException("NoSuchMethodError: " + methodName);
            try { return (T)_m.Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> mCalls = new List<UnityAction>();
        public void AddListener(UnityAction call) { mCalls.Add(call); }
        public void Invoke() { foreach (var _call in mCalls.ToArray()) _call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float mFillAmount = 1;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Math.Clamp(value, 0, 1); } }
    }

    public class Selectable : Behaviour
    {
        public static Selectable current;
        public bool interactable = true;
        public void Select() { current = this; }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { UnityPlayer.LoadScene(sceneName); }

        /// <summary>Single mode only; the scene is built on the frame after activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // mode is ignored here.
            return UnityPlayer.sLoadingScene = new AsyncOperation { mScene = sceneName, mFrame = UnityPlayer.sFrame };
        }
    }
}
