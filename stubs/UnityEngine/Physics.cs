// Stand-in for the game engine: plain physics (bodies, wheels, box overlaps, raycasts) and touch
// input. No collision response. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		internal Vector3 force, impulse;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) impulse += force;
			else this.force += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>The world box around the eight turned corners.</summary>
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
						new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	/// <summary>A wheel that drives, brakes and steers its body while enabled.</summary>
	public class WheelCollider : Collider
	{
		public float radius { get; set; } = 0.4f;
		public float motorTorque { get; set; }
		public float brakeTorque { get; set; }
		public float steerAngle { get; set; }
		public float rpm { get; internal set; }
		public bool isGrounded { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance, d;
			foreach (Collider c in Engine.Live<BoxCollider>())
				if (c.enabled && c.bounds.IntersectRay(ray, out d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			return hitInfo.collider != null;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Live<Rigidbody>()) Move(body, dt);
			Meet();
		}

		static void Move(Rigidbody body, float dt)
		{
			Vector3 force = body.force, impulse = body.impulse;
			body.force = body.impulse = Vector3.zero;
			if (body.constraints == RigidbodyConstraints.FreezeAll) return;
			Vector3 v = body.velocity + force * (dt / body.mass) + impulse / body.mass;
			Transform t = body.transform;
			WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>().Where(w => w.enabled).ToArray();
			if (wheels.Length > 0)
			{
				float speed = Vector3.Dot(v, t.forward);
				speed += wheels.Sum(w => w.motorTorque / w.radius) * dt / body.mass;
				float brake = wheels.Sum(w => w.brakeTorque / w.radius) * dt / body.mass;
				speed = speed > 0 ? Mathf.Max(0, speed - brake) : Mathf.Min(0, speed + brake);
				float[] z = wheels.Select(w => t.InverseTransformPoint(w.transform.position).z).ToArray();
				float wheelBase = Mathf.Max(z.Max() - z.Min(), 0.5f);
				WheelCollider[] steering = wheels.Where(w => w.steerAngle != 0).ToArray();
				float steer = steering.Length == 0 ? 0 : steering.Average(w => w.steerAngle);
				float yaw = speed * Mathf.Tan(steer * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt;
				t.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * t.rotation;
				Vector3 flat = t.forward;
				flat.y = 0;
				v = flat.normalized * speed;
				foreach (WheelCollider w in wheels) w.rpm = speed / (2 * Mathf.PI * w.radius) * 60;
			}
			v = v * Mathf.Clamp01(1 - body.drag * dt);
			body.velocity = v;
			t.position += v * dt;
		}

		/// <summary>Box colliders that start or stop overlapping: trigger and collision messages.</summary>
		static void Meet()
		{
			Collider[] all = Engine.Live<BoxCollider>().Where(c => c.enabled).ToArray();
			contacts.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					bool touching = a.bounds.Intersects(b.bounds), was = contacts.Contains((a, b));
					if (touching == was) continue;
					if (touching) contacts.Add((a, b)); else contacts.Remove((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching && !trigger) continue;
					string message = !trigger ? "OnCollisionEnter" : touching ? "OnTriggerEnter" : "OnTriggerExit";
					Send(a, message, trigger ? (object)b : new Collision { collider = b });
					Send(b, message, trigger ? (object)a : new Collision { collider = a });
				}
		}

		static void Send(Collider to, string message, object arg)
		{
			var targets = new List<GameObject> { to.gameObject };
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (GameObject go in targets)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					if (go.activeInHierarchy) mb.SendMessage(message, arg);
		}
	}

	public enum TouchPhase { Began, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>Input as on a phone: one touch from the host, its first frame also a mouse-down.</summary>
	public static class Input
	{
		static Touch? touch;
		static KeyCode keyDown;

		public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Vector3 mousePosition { get { return touch.HasValue ? (Vector3)touch.Value.position : Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touch.HasValue && touch.Value.phase == TouchPhase.Began; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }

		internal static void Touch(Vector2 position)
		{
			if (!touch.HasValue || touch.Value.phase == TouchPhase.Ended) touch = new Touch { position = position, phase = TouchPhase.Began };
		}
		internal static void ReleaseTouch()
		{
			if (touch.HasValue) touch = new Touch { position = touch.Value.position, phase = TouchPhase.Ended };
		}
		internal static void PressKey(KeyCode key) { keyDown = key; }

		internal static void EndFrame()
		{
			keyDown = KeyCode.None;
			if (!touch.HasValue) return;
			if (touch.Value.phase == TouchPhase.Ended) touch = null;
			else touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
		}

		/// <summary>A mouse-down goes to the object that a camera's ray hits, the last camera first.</summary>
		internal static void SendMouseDown()
		{
			if (!GetMouseButtonDown(0)) return;
			foreach (Camera cam in Camera.allCameras.Reverse())
			{
				RaycastHit hit;
				if (!Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit)) continue;
				foreach (MonoBehaviour mb in hit.collider.gameObject.GetComponents<MonoBehaviour>())
					if (mb.enabled) mb.SendMessage("OnMouseDown");
				return;
			}
		}
	}
}
