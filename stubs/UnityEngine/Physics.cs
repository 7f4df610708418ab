// Stand-in for Unity's physics, plain: Rigidbody integrates forces and torques into velocities
// and moves its object (no gravity, no collision response); colliders are boxes that rays hit
// and that report trigger and collision contacts; WheelCollider keeps its values and its pose.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class LayerMask
    {
        /// <summary>The layer's index from the host's table of layer names, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(Host.layers, layerName);
        }
    }

    public class PhysicMaterial
    {
        public float dynamicFriction;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        internal float mass = 1;
        public float maxAngularVelocity = 7;
        Vector3 force, torque, velocityChange, angularVelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                this.force += force;
            }
            else
            {
                velocityChange += force;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                this.torque += torque;
            }
            else
            {
                angularVelocityChange += torque;
            }
        }

        /// <summary>Applies what was added since the last step, then moves and turns the object.</summary>
        internal void Step(float dt)
        {
            velocity += force / mass * dt + velocityChange;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + torque / mass * dt + angularVelocityChange, maxAngularVelocity);
            force = torque = velocityChange = angularVelocityChange = Vector3.zero;
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0)
            {
                transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        Vector3 Half => Vector3.Scale(transform.lossyScale, size) * 0.5f;

        Vector3[] Corners()
        {
            var corners = new Vector3[8];
            Vector3 h = Half;
            for (int i = 0; i < 8; i++)
            {
                var local = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                corners[i] = transform.position + transform.rotation * local;
            }
            return corners;
        }

        /// <summary>Separating-axis test of two oriented boxes.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            Vector3[] a = Corners(), b = other.Corners();
            var axes = new List<Vector3> { transform.right, transform.up, transform.forward, other.transform.right, other.transform.up, other.transform.forward };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 3; j < 6; j++)
                {
                    axes.Add(Vector3.Cross(axes[i], axes[j]));
                }
            }
            foreach (Vector3 axis in axes)
            {
                if (axis.magnitude < 1e-4f)
                {
                    continue;
                }
                (float minA, float maxA) = Project(a, axis);
                (float minB, float maxB) = Project(b, axis);
                if (maxA < minB || maxB < minA)
                {
                    return false;
                }
            }
            return true;
        }

        static (float, float) Project(Vector3[] corners, Vector3 axis)
        {
            float min = float.MaxValue, max = float.MinValue;
            foreach (Vector3 c in corners)
            {
                float d = Vector3.Dot(c, axis);
                min = Math.Min(min, d);
                max = Math.Max(max, d);
            }
            return (min, max);
        }

        /// <summary>Distance along the ray to the box, or -1; a ray that starts inside misses.</summary>
        internal float Raycast(Vector3 origin, Vector3 direction)
        {
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (origin - transform.position), d = inverse * direction, h = Half;
            float near = float.MinValue, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near >= 0 && near <= far ? near : -1;
        }
    }

    public class Collision
    {
        /// <summary>The object of the other collider.</summary>
        public GameObject gameObject { get; internal set; }
    }

    public class WheelCollider : Collider
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;

        /// <summary>The wheel's position, and its rotation turned by the steer angle.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The nearest box on the mask's layers that the ray hits within maxDistance, and its distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in Host.Live<BoxCollider>())
            {
                float t = ((layerMask >> box.gameObject.layer) & 1) == 0 ? -1 : box.Raycast(origin, dir);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Moves the rigidbodies, then sends the contact messages of boxes that met.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Host.Live<Rigidbody>())
            {
                body.Step(dt);
            }
            List<BoxCollider> boxes = Host.Live<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.transform.root == b.transform.root || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                        Deliver(a, message, b);
                        Deliver(b, message, a);
                    }
                    else if (entered && (Body(a) != null || Body(b) != null))
                    {
                        Deliver(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Deliver(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        /// <summary>The Rigidbody on the collider's object or the nearest parent, as Unity attaches it.</summary>
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<Rigidbody>() != null)
                {
                    return t.gameObject.GetComponent<Rigidbody>();
                }
            }
            return null;
        }

        /// <summary>Sends a contact message to the collider's object and to its Rigidbody's object.</summary>
        static void Deliver(Collider c, string message, object argument)
        {
            c.gameObject.SendMessage(message, argument);
            Rigidbody body = Body(c);
            if (body != null && body.gameObject != c.gameObject)
            {
                body.gameObject.SendMessage(message, argument);
            }
        }

        internal static void Reset() => touching.Clear();
    }
}
