// Stand-in for the engine's physics: colliders (a BoxCollider is an axis-aligned box), rigidbodies
// that keep their settings and take forces as velocity changes, and line casts.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual bool GetBounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Returns the world axis-aligned box around the eight transformed corners, so a rotated
        /// box is hit over a larger region than its shape; Unity's BoxCollider is an oriented box.
        /// </summary>
        internal override bool GetBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 world = transform.TransformPoint(corner);
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        // A force acts over one physics step; the body itself is not moved.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position is ignored, so no spin results; in Unity an off-centre force also adds
            // torque.
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider ? collider.gameObject.GetComponentInParent<Rigidbody>() : null; } }
    }

    public static class Physics
    {
        // The nearest enabled, non-trigger collider that the segment enters; a box the segment starts
        // inside is not hit, as in the engine.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 direction = end - start;
            foreach (Collider c in EngineHost.Colliders())
            {
                // Triggers are always skipped; Unity's Linecast hits triggers by default, per
                // Physics.queriesHitTriggers.
                if (c.isTrigger || !c.GetBounds(out Vector3 min, out Vector3 max)) continue;
                float tEnter = 0f, tExit = 1f;
                int axis = -1;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    if (System.Math.Abs(direction[i]) < 1e-8f)
                    {
                        missed = start[i] < min[i] || start[i] > max[i];
                        continue;
                    }
                    float t1 = (min[i] - start[i]) / direction[i], t2 = (max[i] - start[i]) / direction[i];
                    if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
                    if (t1 > tEnter) { tEnter = t1; axis = i; }
                    if (t2 < tExit) tExit = t2;
                    missed = tEnter > tExit;
                }
                if (missed || axis < 0 || tEnter >= best) continue;
                best = tEnter;
                Vector3 normal = Vector3.zero;
                normal[axis] = direction[axis] > 0 ? -1f : 1f;
                hitInfo = new RaycastHit { point = start + direction * tEnter, normal = normal, collider = c };
            }
            return hitInfo.collider != null;
        }

        internal static bool Overlaps(Collider a, Collider b)
        {
            if (!a.GetBounds(out Vector3 aMin, out Vector3 aMax) || !b.GetBounds(out Vector3 bMin, out Vector3 bMax)) return false;
            for (int i = 0; i < 3; i++)
                if (aMax[i] < bMin[i] || bMax[i] < aMin[i]) return false;
            return true;
        }
    }
}
