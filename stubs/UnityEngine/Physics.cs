// Stand-in for the Unity engine's physics, kept plain: box colliders for raycasts and contacts,
// a rigidbody's velocity moving it, and a wheel's rpm taken from that speed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Box colliders on active objects serve both raycasts and contacts. Step moves each rigidbody
    /// by its velocity, then tests every pair of boxes by world bounds and keeps the touching pairs
    /// between steps, so OnCollisionEnter fires once per new overlap and never repeats while the
    /// overlap lasts.
    /// </summary>
    public class Collider : Component
    {
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3[] Corners()
        {
            Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                var local = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                corners[i] = transform.position + transform.rotation * local;
            }
            return corners;
        }

        // The distance along the ray to where it enters the box; a ray that starts inside the
        // box does not hit it.
        internal bool Raycast(Vector3 origin, Vector3 direction, out float distance)
        {
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale, o = inverse * (origin - transform.position), d = inverse * direction;
            float[] po = { o.x / s.x, o.y / s.y, o.z / s.z }, pd = { d.x / s.x, d.y / s.y, d.z / s.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(pd[i]) < 1e-9f)
                {
                    if (Mathf.Abs(po[i]) > half[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (-half[i] - po[i]) / pd[i], t2 = (half[i] - po[i]) / pd[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return near > 0 && near <= far;
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float rpm
        {
            get
            {
                Rigidbody body = attachedRigidbody;
                // Unlike Unity, whose rpm comes from the simulated wheel spin, this divides the
                // body's speed along the wheel's forward axis by the wheel's circumference and
                // multiplies by 60.
                return body == null ? 0 : Vector3.Dot(body.velocity, transform.forward) / (2 * Mathf.PI * radius) * 60;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
    }

    public struct RaycastHit
    {
        public Rigidbody rigidbody;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Colliders()
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => !c.destroyed).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            // Only box colliders are tested. The hit carries just the rigidbody, while Unity's hit
            // also gives point, distance, normal and collider.
            foreach (BoxCollider box in Colliders())
            {
                if (box.Raycast(origin, direction.normalized, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.rigidbody = box.attachedRigidbody;
                    found = true;
                }
            }
            return found;
        }

        // Velocity moves each body; boxes whose world bounds begin to overlap, one of them under
        // a rigidbody, get OnCollisionEnter.
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                // Bodies move by velocity alone, with no gravity and no push apart on contact,
                // unlike Unity's rigidbodies.
                body.transform.position += body.velocity * deltaTime;
            }
            List<BoxCollider> boxes = Colliders();
            Rigidbody[] bodies = boxes.Select(c => c.attachedRigidbody).ToArray();
            Vector3[][] corners = boxes.Select(c => c.Corners()).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || ra == rb || !Overlap(corners[i], corners[j], out Vector3 point)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Enter(a, ra, b, rb, point);
                    Enter(b, rb, a, ra, point);
                }
            }
            touching = now;
        }

        static bool Overlap(Vector3[] ca, Vector3[] cb, out Vector3 point)
        {
            Vector3 min = new Vector3(System.Math.Max(ca.Min(c => c.x), cb.Min(c => c.x)), System.Math.Max(ca.Min(c => c.y), cb.Min(c => c.y)), System.Math.Max(ca.Min(c => c.z), cb.Min(c => c.z)));
            Vector3 max = new Vector3(System.Math.Min(ca.Max(c => c.x), cb.Max(c => c.x)), System.Math.Min(ca.Max(c => c.y), cb.Max(c => c.y)), System.Math.Min(ca.Max(c => c.z), cb.Max(c => c.z)));
            point = (min + max) * 0.5f;
            return min.x <= max.x && min.y <= max.y && min.z <= max.z;
        }

        static void Enter(BoxCollider self, Rigidbody selfBody, BoxCollider other, Rigidbody otherBody, Vector3 point)
        {
            var collision = new Collision
            {
                gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
                collider = other,
                contacts = new[] { new ContactPoint { point = point } },
            };
            self.gameObject.SendMessage("OnCollisionEnter", collision);
            if (selfBody != null && selfBody.gameObject != self.gameObject) selfBody.gameObject.SendMessage("OnCollisionEnter", collision);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
