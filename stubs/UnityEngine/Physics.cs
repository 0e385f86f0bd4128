// Stand-in for the Unity engine's physics: axis-aligned boxes, ray casts against them, and a
// character controller that walks on the ground plane y = 0. Trigger messages come from Engine.
using System;

namespace UnityEngine
{
    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        Vector3 Corner(float side) => transform.position + center + size * (side / 2);

        internal bool Contains(Vector3 p)
        {
            Vector3 min = Corner(-1), max = Corner(1);
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        /// <summary>The distance along the ray to where it enters the box, or -1 when it misses or starts inside.</summary>
        internal float Entry(Vector3 origin, Vector3 direction)
        {
            Vector3 min = Corner(-1), max = Corner(1);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis]) return -1;
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / direction[axis], t2 = (max[axis] - origin[axis]) / direction[axis];
                enter = MathF.Max(enter, MathF.Min(t1, t2));
                exit = MathF.Min(exit, MathF.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit ? enter : -1;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded => transform.position.y <= 0;

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            p.y = MathF.Max(p.y, 0);
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>Meets the nearest enabled box on an active object.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                float distance = box.Entry(origin, direction);
                if (distance >= 0 && (hit.collider == null || distance < hit.distance))
                    hit = new RaycastHit { collider = box, distance = distance };
            }
            return hit.collider != null;
        }
    }
}
