// Stand-in for the engine's plain physics: box colliders on layers, Physics.Raycast against them,
// trigger enter/exit after each fixed step, and a CharacterController that rests on the ground.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 Size { get { return Vector3.one; } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        /// <summary>World-space bounds of the (possibly rotated) box.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            var c = transform.position + transform.rotation * center;
            var h = Size / 2f;
            var r = transform.rotation;
            var ex = r * new Vector3(h.x, 0, 0);
            var ey = r * new Vector3(0, h.y, 0);
            var ez = r * new Vector3(0, 0, h.z);
            var e = new Vector3(
                Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
                Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y),
                Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            min = c - e;
            max = c + e;
        }

        /// <summary>Slab test in the box's own space; a ray starting inside does not hit.</summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            var inverse = Quaternion.Inverse(transform.rotation);
            var o = inverse * (ray.origin - (transform.position + transform.rotation * center));
            var d = inverse * ray.direction;
            var h = Size / 2f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return false;
                    continue;
                }
                var t1 = (-hs[i] - os[i]) / ds[i];
                var t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }

        internal override Vector3 Size { get { return new Vector3(radius * 2f, height, radius * 2f); } }

        /// <summary>Moves by motion; a downward move stops on the top of a solid collider within its lower half.</summary>
        public void Move(Vector3 motion)
        {
            // Only the vertical landing is handled: horizontal motion and upward motion pass
            // through every collider. Unity's CharacterController blocks and slides along
            // colliders in every direction and returns collision flags, while this Move returns
            // nothing.
            var p = transform.position + motion;
            var bottom = p.y + center.y - height / 2f;
            var reach = bottom + Math.Max(height / 2f, stepOffset - motion.y);
            isGrounded = false;
            if (motion.y <= 0f)
            {
                float best = float.NegativeInfinity;
                foreach (var c in Physics.colliders)
                {
                    if (c == this || c.isTrigger || !c.Live || c.gameObject == gameObject) continue;
                    c.Bounds(out var min, out var max);
                    if (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z) continue;
                    if (max.y <= reach && max.y >= bottom && max.y > best) best = max.y;
                }
                if (best > float.NegativeInfinity)
                {
                    p.y += best - bottom;
                    isGrounded = true;
                }
            }
            transform.position = p;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> colliders
        {
            get { return EngineHost.objects.Where(go => !go.destroyed).SelectMany(go => go.components).OfType<Collider>(); }
        }

        internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray, out hitInfo, maxDistance, layerMask, true);
        }

        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, bool hitTriggers)
        {
            hitInfo = new RaycastHit();
            var best = maxDistance;
            foreach (var c in colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !hitTriggers)) continue;
                if (c.Intersect(ray, out var d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>After a fixed step: trigger overlaps that began or ended send enter and exit to both objects.</summary>
        internal static void Step()
        {
            // Any overlapping pair in which one collider is a trigger counts, with no Rigidbody
            // needed, unlike Unity. The test uses each collider's axis-aligned world bounds, which
            // for a rotated box are larger than the box itself.
            var live = colliders.Where(c => c.Live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    a.Bounds(out var amin, out var amax);
                    b.Bounds(out var bmin, out var bmax);
                    if (amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z)
                        now.Add((a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair) && !touching.Contains((pair.Item2, pair.Item1))) Notify(pair, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)) && pair.Item1.Live && pair.Item2.Live) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            EngineHost.Send(pair.Item1.gameObject, message, pair.Item2);
            if (pair.Item2.Live) EngineHost.Send(pair.Item2.gameObject, message, pair.Item1);
        }
    }
}
