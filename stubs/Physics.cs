// Stand-in for the Unity engine's physics (UnityEngine): rigidbodies that move by their velocity
// and gravity, box colliders for raycasts and overlap tests, and a character controller that stands
// on what is below it. There is no collision detection: the host delivers contacts and triggers
// with SendMessage("OnCollisionEnter", collision) or SendMessage("OnTriggerEnter", collider).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders of active objects in the engine's scene list are axis-aligned boxes, which
    /// Raycast, OverlapSphere and CharacterController.Move test. Physics.Step moves each active
    /// rigidbody by its queued forces and gravity. Unity's ForceMode also has VelocityChange, which
    /// this enum lacks.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };

        // The engine's Default layer and the project's own layers.
        public static int NameToLayer(string layerName) => layerName switch
        {
            "Default" => 0,
            "Player" => 8,
            "GrabbedObject" => 9,
            "FloorSoundCollider" => 10,
            _ => -1
        };
    }

    /// <summary>
    /// Unity's RaycastHit also carries normal, distance and more; here Raycast fills only the
    /// collider and the hit point.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 impulse;
        public GameObject gameObject;
    }

    // A box of the transform's scale around its position, axis-aligned in the world.
    public class Collider : Component
    {
        internal Vector3 min => transform.position - transform.lossyScale / 2;
        internal Vector3 max => transform.position + transform.lossyScale / 2;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }

        // Moves by motion and stops on top of the highest collider under it that the feet pass.
        public void Move(Vector3 motion)
        {
            // Unity's Move returns CollisionFlags and is stopped sideways by colliders; this one
            // returns nothing and only looks for a floor below, so walls never stop the
            // controller.
            Vector3 p = transform.position + motion;
            float oldFeet = transform.position.y - height / 2, floor = float.NegativeInfinity;
            foreach (Collider c in Physics.Colliders(~0))
                if (c.gameObject != gameObject && p.x >= c.min.x && p.x <= c.max.x && p.z >= c.min.z && p.z <= c.max.z
                    && c.max.y <= oldFeet + 0.001f && c.max.y >= p.y - height / 2)
                    floor = Mathf.Max(floor, c.max.y);
            isGrounded = floor > float.NegativeInfinity;
            if (isGrounded) p.y = floor + height / 2;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;
        public Vector3 inertiaTensor = Vector3.one;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        readonly List<(Vector3 amount, ForceMode mode, bool torque)> queued = new List<(Vector3, ForceMode, bool)>();

        /// <summary>
        /// Setting this moves the transform at once, whereas Unity applies a set Rigidbody.position
        /// at the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }

        // Forces are applied at the next physics step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => queued.Add((force, mode, false));
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => queued.Add((transform.rotation * torque, mode, true));

        // Pushes away from a centre lowered by upwardsModifier, falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            float distance = Vector3.Distance(position, explosionPosition);
            if (explosionRadius > 0 && distance > explosionRadius) return;
            Vector3 direction = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(direction * explosionForce * (explosionRadius > 0 ? 1 - distance / explosionRadius : 1));
        }

        public bool IsSleeping() => velocity.magnitude < 0.1f && angularVelocity.magnitude < 0.1f;

        internal void Step(float dt)
        {
            if (isKinematic) { queued.Clear(); return; }
            foreach (var (amount, mode, torque) in queued)
            {
                Vector3 change = mode == ForceMode.Acceleration ? amount : torque ? PerInertia(amount) : amount / mass;
                if (mode != ForceMode.Impulse) change *= dt;
                if (torque) angularVelocity += change;
                else velocity += change;
            }
            queued.Clear();
            if (useGravity) velocity += Physics.gravity * dt;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            transform.position += velocity * dt;
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }

        // A world torque divided by the inertia about the body's principal axes.
        Vector3 PerInertia(Vector3 torque)
        {
            Quaternion axes = transform.rotation * inertiaTensorRotation;
            Vector3 local = Quaternion.Inverse(axes) * torque;
            return axes * new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The nearest collider on the mask's layers that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (Collider c in Colliders(layerMask))
            {
                float[] min = { c.min.x, c.min.y, c.min.z }, max = { c.max.x, c.max.y, c.max.z };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int a = 0; a < 3; a++)
                {
                    if (dir[a] == 0) { if (o[a] < min[a] || o[a] > max[a]) exit = -1; continue; }
                    float t1 = (min[a] - o[a]) / dir[a], t2 = (max[a] - o[a]) / dir[a];
                    enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                    exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= maxDistance)
                {
                    maxDistance = enter;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * enter };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(position, new Vector3(
                Mathf.Clamp(position.x, c.min.x, c.max.x), Mathf.Clamp(position.y, c.min.y, c.max.y), Mathf.Clamp(position.z, c.min.z, c.max.z))) <= radius).ToArray();

        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.scene.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                body.Step(dt);
        }
    }
}
