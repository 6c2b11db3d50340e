// A plain stand-in for the Unity engine's physics: rays against unrotated box colliders and a rigid
// body's spin. No solver moves anything.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled, solid collider of an active object on a layer in the mask, along the ray
		/// and within the distance. A collider that holds the ray's start is not hit; the default mask
		/// leaves out layer 2, Ignore Raycast, as the engine's does.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = ~4)
		{
			hit = default;
			if (ray.direction == Vector3.zero) return false;
			foreach (var collider in Engine.Colliders())
			{
				if (collider.isTrigger || (layerMask & 1 << collider.gameObject.layer) == 0) continue;
				Vector3 min = collider.Min, max = collider.Max;
				float near = 0, far = hit.collider is null ? maxDistance : hit.distance;
				bool inside = true;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float start = ray.origin[axis], step = ray.direction[axis];
					inside &= start > min[axis] && start < max[axis];
					if (step == 0)
					{
						if (start < min[axis] || start > max[axis]) near = float.MaxValue;
						continue;
					}
					float t1 = (min[axis] - start) / step, t2 = (max[axis] - start) / step;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far) hit = new RaycastHit { collider = collider, distance = near };
			}
			return hit.collider is not null;
		}
	}

	/// <summary>A box without rotation, centred on its transform.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual Vector3 Size => Vector3.zero;
		internal Vector3 Min => transform.position - Size * 0.5f;
		internal Vector3 Max => transform.position + Size * 0.5f;

		internal bool Overlaps(Collider other) =>
			Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y && Min.z < other.Max.z && other.Min.z < Max.z;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Size => size;
	}

	public class CapsuleCollider : Collider
	{
		public float height = 2, radius = 0.5f;

		internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
	}

	public enum ForceMode { Acceleration = 5 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float maxAngularVelocity = 7;
		public Vector3 angularVelocity;

		/// <summary>As an acceleration: the torque, turned by the body's rotation, adds to the spin over the frame.</summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity += transform.rotation * torque * Time.deltaTime;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
	}
}
