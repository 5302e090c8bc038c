// Stand-in for UnityEngine's physics types. Nothing is simulated: Rigidbody.velocity, WheelCollider.rpm
// and ground contact are what the host sets; AddForce and AddTorque change velocity and angularVelocity
// by force / mass x fixedDeltaTime; triggers and collisions are delivered by the host.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8 }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		public void AddForce(Vector3 force) { velocity = velocity + force / mass * Time.fixedDeltaTime; }
		public void AddTorque(Vector3 torque) { angularVelocity = angularVelocity + torque / mass * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { public float radius = 0.5f; }
	public class MeshCollider : Collider { public bool convex; }
	public class CharacterJoint : Component { }

	public struct JointSpring { public float spring, damper; }
	public struct WheelFrictionCurve { public float stiffness; }

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
		public float forwardSlip, sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float suspensionDistance, mass, radius, motorTorque, brakeTorque, steerAngle;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		/// <summary>Set by the host: the wheel's turning speed.</summary>
		public float rpm;
		/// <summary>Set by the host: what the wheel stands on, or null in the air.</summary>
		public Collider ground;

		/// <summary>A wheel on the ground touches it one radius below its centre.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!ground) return false;
			hit.collider = ground;
			hit.point = transform.position - transform.up * radius;
			return true;
		}
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public sealed class Physics
	{
		/// <summary>No collisions are simulated, so there is nothing to ignore.</summary>
		public static void IgnoreCollision(Collider a, Collider b) { }
	}
}
