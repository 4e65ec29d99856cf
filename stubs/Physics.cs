// Stand-in for Unity's physics (UnityEngine): velocities and drag, sphere and axis-aligned box overlaps
// with enter messages, raycasts. No gravity, no bouncing. Not the project's code and not an engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag, mass = 1;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal Vector3 Center { get { return transform.position; } }
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
        internal virtual float Radius { get { return -1; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius * Math.Abs(transform.lossyScale.x); } }
        internal override Vector3 HalfSize { get { float _r = Radius; return new Vector3(_r, _r, _r); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return Vector3.Scale(size, transform.lossyScale) / 2; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> sPairs = new HashSet<(Collider, Collider)>();

        static List<Collider> LiveColliders()
        {
            var _list = new List<Collider>();
            foreach (var _go in UnityPlayer.sObjects)
                if (_go.activeInHierarchy)
                    foreach (var _c in _go.mComponents)
                        if (_c is Collider _col && _col.enabled) _list.Add(_col);
            return _list;
        }

        static float Clamp(float _v, float _min, float _max) { return Math.Max(_min, Math.Min(_max, _v)); }

        static bool Overlap(Collider a, Collider b)
        {
            if (a.Radius >= 0 && b.Radius >= 0) return Vector3.Distance(a.Center, b.Center) < a.Radius + b.Radius;
            if (a.Radius >= 0 || b.Radius >= 0)
            {
                Collider _s = a.Radius >= 0 ? a : b, _box = _s == a ? b : a;
                Vector3 _c = _s.Center, _bc = _box.Center, _h = _box.HalfSize;
                var _nearest = new Vector3(Clamp(_c.x, _bc.x - _h.x, _bc.x + _h.x), Clamp(_c.y, _bc.y - _h.y, _bc.y + _h.y), Clamp(_c.z, _bc.z - _h.z, _bc.z + _h.z));
                return Vector3.Distance(_nearest, _c) < _s.Radius;
            }
            Vector3 _d = a.Center - b.Center, _hs = a.HalfSize + b.HalfSize;
            return Math.Abs(_d.x) < _hs.x && Math.Abs(_d.y) < _hs.y && Math.Abs(_d.z) < _hs.z;
        }

        /// <summary>Moves bodies, then sends the enter messages of the pairs that began to overlap.</summary>
        internal static void Step(float _dt)
        {
            var _cols = LiveColliders();
            foreach (var _col in _cols)
            {
                var _rig = _col.GetComponent<Rigidbody>();
                if (_rig == null || _rig.isKinematic) continue;
                _col.transform.position += _rig.velocity * _dt;
                _rig.velocity *= Math.Max(0, 1 - _rig.drag * _dt);
            }
            var _now = new HashSet<(Collider, Collider)>();
            var _began = new List<(Collider, Collider)>();
            for (int i = 0; i < _cols.Count; i++)
                for (int j = i + 1; j < _cols.Count; j++)
                {
                    Collider a = _cols[i], b = _cols[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b)) continue;
                    _now.Add((a, b));
                    if (!sPairs.Contains((a, b))) _began.Add((a, b));
                }
            sPairs = _now;
            foreach (var (a, b) in _began)
            {
                bool _trigger = a.isTrigger || b.isTrigger;
                Send(a, b, _trigger);
                Send(b, a, _trigger);
            }
        }

        static void Send(Collider _to, Collider _other, bool _trigger)
        {
            if (!_to.gameObject.activeInHierarchy || !_other.gameObject.activeInHierarchy) return;
            if (_trigger) _to.gameObject.SendMessage("OnTriggerEnter", _other);
            else _to.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = _other });
        }

        /// <summary>The nearest hit on spheres and boxes.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float _best = maxDistance;
            bool _hit = false;
            foreach (var _col in LiveColliders())
            {
                // When the ray starts inside a sphere or box, this still reports the exit point as
                // a hit. Unity's Raycast does not detect colliders that contain its origin.
                float _t = _col.Radius >= 0 ? HitSphere(ray, _col) : HitBox(ray, _col);
                if (_t >= 0 && _t <= _best) { _best = _t; _hit = true; }
            }
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * (_hit ? _best : 0) };
            return _hit;
        }

        static float HitSphere(Ray _ray, Collider _s)
        {
            Vector3 _oc = _ray.origin - _s.Center;
            float _b = _oc.x * _ray.direction.x + _oc.y * _ray.direction.y + _oc.z * _ray.direction.z;
            float _disc = _b * _b - (_oc.sqrMagnitude - _s.Radius * _s.Radius);
            if (_disc < 0) return -1;
            float _t = -_b - (float)Math.Sqrt(_disc);
            return _t >= 0 ? _t : -_b + (float)Math.Sqrt(_disc);
        }

        static float HitBox(Ray _ray, Collider _box)
        {
            float _near = float.NegativeInfinity, _far = float.PositiveInfinity;
            float[] _o = { _ray.origin.x, _ray.origin.y, _ray.origin.z }, _d = { _ray.direction.x, _ray.direction.y, _ray.direction.z };
            Vector3 _c = _box.Center, _h = _box.HalfSize;
            float[] _min = { _c.x - _h.x, _c.y - _h.y, _c.z - _h.z }, _max = { _c.x + _h.x, _c.y + _h.y, _c.z + _h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(_d[i]) < 1e-8f)
                {
                    if (_o[i] < _min[i] || _o[i] > _max[i]) return -1;
                    continue;
                }
                float _t1 = (_min[i] - _o[i]) / _d[i], _t2 = (_max[i] - _o[i]) / _d[i];
                _near = Math.Max(_near, Math.Min(_t1, _t2));
                _far = Math.Min(_far, Math.Max(_t1, _t2));
            }
            if (_near > _far || _far < 0) return -1;
            return _near >= 0 ? _near : _far;
        }
    }
}
