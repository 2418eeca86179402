// Stands in for UnityEngine's built-in components and assets: Camera, physics (Rigidbody, colliders,
// Collision), ParticleSystem, Animation, TextAsset. Nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>A perspective camera looking along its forward axis over the whole Screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		float aspect => Screen.width / (float)Screen.height;
		float Tan => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		/// <summary>Screen pixels (origin bottom left); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = v.z * Tan;
			return new Vector3((v.x / (h * aspect) * 0.5f + 0.5f) * Screen.width, (v.y / h * 0.5f + 0.5f) * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			var d = new Vector3((position.x / Screen.width * 2 - 1) * Tan * aspect, (position.y / Screen.height * 2 - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	[Flags]
	public enum RigidbodyConstraints { FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	/// <summary>Each frame a non-kinematic body on an active object falls by gravity (when useGravity),
	/// moves by velocity and turns by angularVelocity (radians/s, world axes). No collisions, no drag.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		public float maxAngularVelocity = 7;
		bool asleep;

		/// <summary>The body rests until a velocity is given to it again.</summary>
		public void Sleep() => asleep = true;

		internal void Step(float dt)
		{
			if (isKinematic || asleep && velocity == Vector3.zero && angularVelocity == Vector3.zero) return;
			asleep = false;
			if (useGravity) velocity += Physics.gravity * dt;
			var c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>The point of the box nearest p.</summary>
		internal Vector3 Closest(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p);
			Vector3 h = size / 2;
			return transform.TransformPoint(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	/// <summary>gameObject is the other body's object (its rigidbody's, else its collider's).</summary>
	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	/// <summary>Shows nothing.</summary>
	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	/// <summary>Moves nothing.</summary>
	public class Animation : Behaviour
	{
		public bool Play() => true;
		public void Stop() { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
