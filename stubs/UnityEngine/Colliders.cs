// Stand-in for Unity's Collider and BoxCollider: the trigger flag and ClosestPoint, worked out on
// the box itself instead of by a physics engine.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        public abstract Vector3 ClosestPoint(Vector3 position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The point itself when it lies inside the box, else the nearest point on the box.</summary>
        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position) - center;
            Vector3 half = size * 0.5f;
            var clamped = new Vector3(
                Math.Max(-half.x, Math.Min(half.x, local.x)),
                Math.Max(-half.y, Math.Min(half.y, local.y)),
                Math.Max(-half.z, Math.Min(half.z, local.z)));
            return clamped == local ? position : transform.TransformPoint(clamped + center);
        }
    }
}
