// Engine stand-in: plain rigid bodies (no gravity, drag or contacts), box triggers and the camera projection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1;
		public bool freezeRotation;
		Vector3 force, torque;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		static Vector3 Scale(Vector3 v, ForceMode mode, float mass)
		{
			return (mode == ForceMode.Force ? v / mass : v) * Time.fixedDeltaTime;
		}

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += Scale(f, mode, mass); }
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(rotation * f, mode); }
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { torque += Scale(t, mode, mass); }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(rotation * t, mode); }
		public void AddForceAtPosition(Vector3 f, Vector3 point, ForceMode mode = ForceMode.Force)
		{
			AddForce(f, mode);
			AddTorque(Vector3.Cross(point - (position + rotation * centerOfMass), f), mode);
		}

		internal void Integrate(float dt)
		{
			velocity += force; angularVelocity += torque;
			force = torque = Vector3.zero;
			if (angularVelocity.magnitude > 7) angularVelocity = angularVelocity.normalized * 7;
			position += velocity * dt;
			float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (!freezeRotation && turn > 0) rotation = Quaternion.AngleAxis(turn, angularVelocity) * rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual bool Overlaps(Collider other) { return false; }
		internal Rigidbody body
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb && rb) return rb;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);
		Vector3 Min { get { return transform.position + center - size / 2; } }
		Vector3 Max { get { return transform.position + center + size / 2; } }
		/// <summary>
		/// Boxes are compared axis-aligned in world space from position and center only, ignoring
		/// rotation and scale, unlike Unity's oriented box colliders.
		/// </summary>
		internal override bool Overlaps(Collider other)
		{
			var b = other as BoxCollider;
			if (b == null) return false;
			Vector3 a0 = Min, a1 = Max, b0 = b.Min, b1 = b.Max;
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Moves the bodies, then sends OnTriggerEnter and OnTriggerExit for trigger pairs that start or stop overlapping.
		internal static void Step(float dt)
		{
			foreach (var rb in Engine.Scripts<Rigidbody>()) rb.Integrate(dt);
			var colliders = Engine.Scripts<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.body, rb = b.body;
					if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Send("OnTriggerEnter", pair);
			foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Send("OnTriggerExit", pair);
			touching = now;
		}

		static void Send(string message, (Collider a, Collider b) pair)
		{
			Deliver(message, pair.a, pair.b);
			Deliver(message, pair.b, pair.a);
		}
		static void Deliver(string message, Collider self, Collider other)
		{
			var targets = new List<GameObject> { self.gameObject };
			var rb = self.body;
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
				foreach (var s in go.components.OfType<MonoBehaviour>().ToList())
					if (s.enabled && go.activeInHierarchy) Engine.Call(s, message, other);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return Engine.Scripts<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformDirection(p - transform.position);
			float tan = (float)Math.Tan(fieldOfView / 2 * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + local.x / (local.z * tan * aspect) / 2, 0.5f + local.y / (local.z * tan) / 2, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
}
