// Stand-in for Unity 4's physics: no simulation beyond moving non-kinematic rigidbodies by their
// velocity (Host.Step). Raycasts hit only a ground plane at y = 0; trigger and collision messages
// are sent by the host.

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float steerAngle;
		public float brakeTorque;
		// Plain values that the host sets: the wheel's spin, and the sideways slip a ground hit
		// reports.
		public float rpm;
		public float sidewaysSlip;

		// Grounded when the wheel's lowest point reaches the ground; the hit is the ground under
		// its centre.
		public bool GetGroundHit(out WheelHit hit)
		{
			Vector3 c = transform.TransformPoint(center);
			hit = new WheelHit { point = new Vector3(c.x, 0, c.z), sidewaysSlip = sidewaysSlip };
			return c.y - radius - suspensionDistance <= 0;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float drag;
		public float mass = 1;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force * (Time.deltaTime / mass);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			Host.Record("force " + force + " at " + position);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity)
		{
			Vector3 d = direction.normalized;
			hit = new RaycastHit();
			if (origin.y < 0 || d.y >= 0 || origin.y / -d.y > distance)
				return false;
			hit.distance = origin.y / -d.y;
			hit.point = origin + d * hit.distance;
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, distance);

		public static void IgnoreCollision(Collider a, Collider b) => Host.Record("IgnoreCollision " + a.name + " " + b.name);
	}
}
