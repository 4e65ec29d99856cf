// Stand-in for Unity (UnityEngine): objects, game objects, components and transforms. Not the project's
// code and not an engine: only what the game's scripts and the start call, so that they run frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model in memory: every new GameObject joins UnityPlayer's object
    /// list, components attach to one GameObject, Instantiate copies whole trees and remaps their
    /// references, and activation, destruction, invokes and coroutines are handed to UnityPlayer to
    /// run frame by frame.
    /// </summary>
    public class Object
    {
        internal bool mDestroyed;
        string mName = "";
        public virtual string name { get { return mName; } set { mName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool _an = a is null || a.mDestroyed, _bn = b is null || b.mDestroyed;
            return _an || _bn ? _an && _bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object _o ? this == _o : o == null && mDestroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        /// <summary>Copies the object with its children and components; fields that pointed inside the
        /// original point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject _go = original as GameObject ?? (original as Component).gameObject;
            var _map = new Dictionary<Object, Object>();
            GameObject _clone = _go.CloneTree(_map);
            foreach (var _copy in _map.Values)
            {
                if (_copy is Component && !(_copy is Transform)) Remap(_copy, _map);
            }
            UnityPlayer.Activated(_clone);
            return (T)_map[original];
        }

        static void Remap(Object _copy, Dictionary<Object, Object> _map)
        {
            for (Type _t = _copy.GetType(); _t != typeof(Component); _t = _t.BaseType)
            {
                foreach (var _f in _t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields holding an Object or an Object array are remapped; a List of
                    // objects in the copy keeps pointing at the originals, unlike Unity, which
                    // remaps serialized lists too.
                    object _v = _f.GetValue(_copy);
                    if (_v is Object _o && _map.TryGetValue(_o, out var _n)) _f.SetValue(_copy, _n);
                    else if (_v is Object[] _arr)
                    {
                        var _newArr = (Object[])_arr.Clone();
                        for (int i = 0; i < _arr.Length; i++)
                            if (!(_arr[i] is null) && _map.TryGetValue(_arr[i], out var _e)) _newArr[i] = _e;
                        _f.SetValue(_copy, _newArr);
                    }
                }
            }
        }

        /// <summary>Destroys a GameObject at the end of the frame (the scripts destroy no single component).</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here makes this cast throw, unlike Unity, which destroys just
            // that component.
            UnityPlayer.sToDestroy.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component).gameObject).mKeep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mAsset, mKeep;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            UnityPlayer.sObjects.Add(this);
        }

        void Attach(Component _c)
        {
            _c.mGameObject = this;
            mComponents.Add(_c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var _c = new T();
            Attach(_c);
            if (!UnityPlayer.sLoading && activeInHierarchy) UnityPlayer.Activated(this);
            return _c;
        }

        public T GetComponent<T>()
        {
            foreach (var _c in mComponents)
                if (_c is T _t) return _t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too here, unlike Unity, whose default skips inactive
            // GameObjects.
            T _found = GetComponent<T>();
            foreach (Transform _child in transform)
            {
                if (_found != null) break;
                _found = _child.gameObject.GetComponentInChildren<T>();
            }
            return _found;
        }

        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get { return !mAsset && !mDestroyed && mActive && (transform.mParent is null || transform.mParent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool _was = activeInHierarchy;
            mActive = value;
            if (!_was && activeInHierarchy && !UnityPlayer.sLoading) UnityPlayer.Activated(this);
        }

        /// <summary>Active objects only, by name.</summary>
        public static GameObject Find(string name)
        {
            return UnityPlayer.sObjects.Find(_go => _go.name == name && _go.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var _c in mComponents.ToArray())
                if (_c is MonoBehaviour) UnityPlayer.Call(_c, methodName, value);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> _map)
        {
            var _clone = new GameObject(name) { tag = tag, mActive = mActive };
            _map[this] = _clone;
            _map[transform] = _clone.transform;
            _clone.transform.localPosition = transform.localPosition;
            _clone.transform.localRotation = transform.localRotation;
            _clone.transform.localScale = transform.localScale;
            foreach (var _c in mComponents)
            {
                if (_c is Transform) continue;
                var _copy = _c.CloneComponent();
                _clone.Attach(_copy);
                _map[_c] = _copy;
            }
            foreach (Transform _child in transform)
                _child.gameObject.CloneTree(_map).transform.Attach(_clone.transform);
            return _clone;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken, mStarted;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

        internal virtual Component CloneComponent()
        {
            // MemberwiseClone copies every field, private ones without SerializeField included,
            // unlike Unity's Instantiate, which copies only serialized fields and leaves the rest
            // at their defaults.
            var _copy = (Component)Copy();
            _copy.mAwoken = _copy.mStarted = false;
            return _copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { UnityPlayer.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityPlayer.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { UnityPlayer.sInvokes.RemoveAll(_i => _i.mOwner == this); }
        public Coroutine StartCoroutine(IEnumerator routine) { return UnityPlayer.StartCoroutine(this, routine); }
    }

    /// <summary>A running coroutine: null or 0 waits a frame, a Coroutine waits for it to end.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal Coroutine mWait;
        internal bool mDone;
        internal int mFrame;

        internal void Step()
        {
            if (mOwner == null) mDone = true;
            if (mDone || (mWait != null && !mWait.mDone)) return;
            mDone = !mRoutine.MoveNext();
            mWait = mDone ? null : mRoutine.Current as Coroutine;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return mParent; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent is null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        internal Vector3 lossyScale
        {
            get { return mParent is null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 _p = localPosition + localRotation * Vector3.Scale(localScale, position);
            return mParent is null ? _p : mParent.TransformPoint(_p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (!(mParent is null)) position = mParent.InverseTransformPoint(position);
            Vector3 _p = Quaternion.Inverse(localRotation) * (position - localPosition);
            return new Vector3(_p.x / localScale.x, _p.y / localScale.y, _p.z / localScale.z);
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 _pos = position;
            Quaternion _rot = rotation;
            // Only position and rotation are restored afterwards; localScale stays as it was,
            // unlike Unity, which also adjusts it to keep the world scale.
            Attach(parent);
            position = _pos;
            rotation = _rot;
        }

        internal void Attach(Transform _parent)
        {
            mParent?.mChildren.Remove(this);
            mParent = _parent;
            _parent?.mChildren.Add(this);
        }

        /// <summary>Finds a child by name or by a path "a/b", shown or not.</summary>
        public Transform Find(string n)
        {
            Transform _t = this;
            foreach (var _part in n.Split('/'))
            {
                _t = _t.mChildren.Find(_c => _c.name == _part);
                if (_t is null) return null;
            }
            return _t;
        }
    }
}
