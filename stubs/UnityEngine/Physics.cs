// Stand-in of the Unity engine: colliders, raycasts, trigger messages, the camera's rays and the
// NavMeshAgent. Spheres and axis-aligned boxes stand at their object's position; no real physics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public abstract class Collider : Behaviour {
		public bool isTrigger;
		internal abstract Vector3 Closest(Vector3 point);
		internal abstract float Hit(Ray ray);
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override Vector3 Closest(Vector3 point) {
			Vector3 offset = point - transform.position;
			return offset.magnitude <= radius ? point : transform.position + offset.normalized * radius;
		}

		internal override float Hit(Ray ray) {
			Vector3 m = ray.origin - transform.position;
			float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - radius * radius;
			// A ray that starts inside the sphere hits it at distance 0 in this stub, unlike
			// Unity, whose raycasts do not detect a collider containing the ray's origin.
			if (c <= 0) return 0;
			float discriminant = b * b - c;
			return b > 0 || discriminant < 0 ? -1 : -b - MathF.Sqrt(discriminant);
		}
	}

	// A capsule is taken as the sphere of its radius.
	public class CapsuleCollider : SphereCollider {
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 Closest(Vector3 point) {
			Vector3 c = transform.position;
			return new Vector3(Mathf.Clamp(point.x, c.x - size.x / 2, c.x + size.x / 2),
				Mathf.Clamp(point.y, c.y - size.y / 2, c.y + size.y / 2), Mathf.Clamp(point.z, c.z - size.z / 2, c.z + size.z / 2));
		}

		internal override float Hit(Ray ray) {
			Vector3 c = transform.position;
			float near = 0, far = float.MaxValue;
			return Slab(ray.origin.x, ray.direction.x, c.x, size.x, ref near, ref far)
				&& Slab(ray.origin.y, ray.direction.y, c.y, size.y, ref near, ref far)
				&& Slab(ray.origin.z, ray.direction.z, c.z, size.z, ref near, ref far) ? near : -1;
		}

		static bool Slab(float origin, float direction, float center, float size, ref float near, ref float far) {
			float min = center - size / 2, max = center + size / 2;
			if (MathF.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
			float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() {
			return Engine.Active<Collider>().Where(c => c.enabled).ToList();
		}

		// The nearest enabled collider in the layer mask within the distance, triggers too.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (Collider collider in Colliders()) {
				if ((layerMask >> collider.gameObject.layer & 1) == 0) continue;
				float distance = collider.Hit(ray);
				if (distance >= 0 && distance <= hitInfo.distance) hitInfo = new RaycastHit { collider = collider, distance = distance };
			}
			return hitInfo.collider != null;
		}

		static bool Overlap(Collider a, Collider b) {
			if (b is SphereCollider) (a, b) = (b, a);
			if (a is SphereCollider sphere) return Vector3.Distance(b.Closest(a.transform.position), a.transform.position) <= sphere.radius;
			Vector3 d = a.transform.position - b.transform.position, sa = ((BoxCollider)a).size, sb = ((BoxCollider)b).size;
			return MathF.Abs(d.x) * 2 <= sa.x + sb.x && MathF.Abs(d.y) * 2 <= sa.y + sb.y && MathF.Abs(d.z) * 2 <= sa.z + sb.z;
		}

		// Each fixed step: OnTriggerEnter for new overlaps with a trigger, then OnTriggerStay, then OnTriggerExit.
		internal static void Step() {
			List<Collider> colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Trigger pairs need no Rigidbody in this stub, unlike Unity, which sends
					// trigger messages only when at least one of the two colliders has a
					// Rigidbody.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add((a, b));
				}
			foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching)
				if (!now.Contains(pair)) Send(pair, "OnTriggerExit");
			touching = now;
		}

		static void Send((Collider a, Collider b) pair, string message) {
			Engine.Send(pair.a.gameObject, message, pair.b);
			Engine.Send(pair.b.gameObject, message, pair.a);
		}
	}

	// Walks its object straight to the destination, turned the way it walks.
	public class NavMeshAgent : MonoBehaviour {
		public float speed = 3.5f;
		public float baseOffset;
		Vector3? destination;
		bool stopped;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}

		public void Stop() { stopped = true; }

		void Update() {
			if (stopped || destination == null) return;
			Vector3 target = destination.Value, to = target - transform.position;
			to.y = 0;
			float step = speed * Time.deltaTime, distance = to.magnitude;
			if (distance > 0.001f) transform.rotation = Quaternion.LookRotation(to, Vector3.up);
			Vector3 p = distance <= step ? target : transform.position + to * (step / distance);
			p.y = target.y + baseOffset;
			transform.position = p;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
				// The first tagged object is used even if its camera is disabled, unlike Unity,
				// which returns the first enabled camera tagged MainCamera.
				return cameras.Length > 0 ? cameras[0].GetComponent<Camera>() : null;
			}
		}

		float Tan { get { return MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// Pixels from the bottom left to a ray from the camera's position.
		public Ray ScreenPointToRay(Vector3 position) {
			// orthographic is ignored and the ray starts at the camera's position, unlike Unity,
			// which gives parallel rays for an orthographic camera and starts rays on the near
			// clip plane.
			var local = new Vector3((2 * position.x / Screen.width - 1) * Tan * Aspect, (2 * position.y / Screen.height - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (local.z * Tan * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * Tan) + 1) / 2 * Screen.height, local.z);
		}
	}
}
