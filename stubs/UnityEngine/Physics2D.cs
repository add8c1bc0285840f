// Stand-in for the Unity engine: plain 2D physics (gravity, drag, overlaps sending trigger and collision messages; no response).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private float m_Drag;
        /// <summary>
        /// Stored only: bodies never rotate in this stub, while Unity applies angular drag to
        /// angular velocity.
        /// </summary>
        [SerializeField] private float m_AngularDrag = 0.05f;
        public Vector2 velocity { get; set; }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value;
        }

        public float angularDrag
        {
            get => m_AngularDrag;
            set => m_AngularDrag = value;
        }

        /// <summary>An impulse on the body, whose mass is 1.</summary>
        public void AddForce(Vector2 impulse, ForceMode2D mode) => velocity += impulse;

        internal void Step(float dt)
        {
            velocity += Physics2D.gravity * m_GravityScale * dt;
            velocity *= 1f / (1f + dt * drag);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        internal bool isTrigger => m_IsTrigger;

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(Center, new Vector3(Extents.x * 2 * Math.Abs(scale.x), Extents.y * 2 * Math.Abs(scale.y), 0));
            }
        }

        internal Vector2 Center => transform.TransformPoint(m_Offset);

        internal abstract Vector2 Extents { get; }

        internal Rigidbody2D attachedBody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The point of this shape nearest to the given point.</summary>
        internal abstract Vector2 ClosestPoint(Vector2 point);

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D || other is CircleCollider2D)
            {
                var circle = this as CircleCollider2D ?? (CircleCollider2D)other;
                var shape = ReferenceEquals(circle, this) ? other : this;
                return (shape.ClosestPoint(circle.Center) - circle.Center).magnitude <= circle.WorldRadius + (shape is CircleCollider2D c ? c.WorldRadius : 0);
            }

            // Boxes are compared as axis-aligned bounds that ignore rotation, where Unity tests
            // the rotated shapes.
            var a = bounds;
            var b = other.bounds;
            return Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1, 1);

        internal override Vector2 Extents => m_Size * 0.5f;

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            var b = bounds;
            return new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        internal float WorldRadius => m_Radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        internal override Vector2 Extents => new Vector2(m_Radius, m_Radius);

        internal override Vector2 ClosestPoint(Vector2 point)
        {
            var toPoint = point - Center;
            var distance = toPoint.magnitude;
            return distance <= WorldRadius ? point : Center + toPoint * (WorldRadius / distance);
        }
    }

    /// <summary>Only holds its force angle: the game sets it, nothing reads it back.</summary>
    public class AreaEffector2D : Behaviour
    {
        [SerializeField] private float m_ForceAngle;

        public float forceAngle
        {
            get => m_ForceAngle;
            set => m_ForceAngle = value;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            // Always a single contact point, where Unity may report several.
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        private readonly Collider2D collider;

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Fixed and read-only here, while Unity's gravity defaults to the same value but can be
        /// set.
        /// </summary>
        public static Vector2 gravity => new Vector2(0, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                ignoredLayers.Add(key);
            }
            else
            {
                ignoredLayers.Remove(key);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) =>
            ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static void Reset()
        {
            ignoredLayers.Clear();
            touching.Clear();
        }

        /// <summary>One fixed step: bodies fall and move, then new and ended overlaps send their messages.</summary>
        internal static void Simulate(float dt)
        {
            var bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (var body in bodies)
            {
                body.Step(dt);
            }

            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => c.attachedBody != null))
            {
                foreach (var b in colliders)
                {
                    // Layer ignoring skips only pairs where neither collider is a trigger, whereas
                    // Unity's layer collision settings filter triggers too.
                    if (ReferenceEquals(a, b) || ReferenceEquals(a.attachedBody, b.attachedBody)
                                              || (b.attachedBody != null && now.Contains((b, a)))
                                              || (!a.isTrigger && !b.isTrigger && GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
                                              || !a.Overlaps(b))
                    {
                        continue;
                    }

                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        Enter(a, b);
                    }
                }
            }

            // Only pairs with a trigger get an exit message, while Unity also sends
            // OnCollisionExit2D and the Stay messages, which this stub never sends.
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 != null && pair.Item2 != null && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                    Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
                }
            }

            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
                return;
            }

            Send(a, "OnCollisionEnter2D", new Collision2D(b, b.ClosestPoint(a.Center)));
            Send(b, "OnCollisionEnter2D", new Collision2D(a, a.ClosestPoint(b.Center)));
        }

        private static void Send(Collider2D receiver, string message, object argument)
        {
            // Messages reach only behaviours on the collider's own object, while Unity also sends
            // them to the object of the attached Rigidbody2D.
            foreach (var behaviour in receiver.GetComponents<MonoBehaviour>())
            {
                if (!behaviour.destroyed && receiver.gameObject.activeInHierarchy)
                {
                    behaviour.SendMessage(message, argument);
                }
            }
        }
    }
}
