// Stand-in for Unity's physics, not Unity itself: box colliders without rotation, rays through them,
// trigger messages for character controllers. No walls, no forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;

        internal bool Contains(Vector3 p)
        {
            for (int i = 0; i < 3; i++)
                if (p[i] < min[i] || p[i] > max[i])
                    return false;
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            for (int i = 0; i < 3; i++)
                if (min[i] >= other.max[i] || other.min[i] >= max[i])
                    return false;
            return true;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Takes the whole motion and returns nothing; Unity's Move stops at colliders and returns
        /// CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // Character controller and trigger pairs that overlapped at the last step.
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Application.FindObjectsOfType<Collider>().Where(c => !c.Contains(origin)))
            {
                float enter = 0, exit = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (c.min[i] - origin[i]) / d[i], t2 = (c.max[i] - origin[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                    hits.Add(new RaycastHit { collider = c });
            }
            return hits.ToArray();
        }

        internal static void Step()
        {
            Collider[] colliders = Application.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            // Only OnTriggerStay and OnTriggerExit are sent, never OnTriggerEnter, and only to the
            // controller's scripts; Unity sends all three to both objects.
            foreach (CharacterController controller in colliders.OfType<CharacterController>())
                foreach (Collider trigger in colliders.Where(c => c.isTrigger && c.Overlaps(controller)))
                {
                    now.Add((controller, trigger));
                    Send(controller, "OnTriggerStay", trigger);
                }
            foreach (var (controller, trigger) in touching.Where(p => !now.Contains(p) && p.Item1.gameObject.activeInHierarchy))
                Send(controller, "OnTriggerExit", trigger);
            touching = now;
        }

        static void Send(Collider controller, string message, Collider other)
        {
            foreach (MonoBehaviour b in controller.gameObject.GetComponents<MonoBehaviour>().Where(b => b.enabled && b.started))
                Application.Send(b, message, other);
        }
    }
}
