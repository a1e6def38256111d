// Stand-in of the Unity engine: objects, game objects, components and transforms.
// A destroyed object compares equal to null, as in Unity; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		static GameObject Owner(Object obj) {
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		public static Object Instantiate(Object original) {
			return Instantiate(original, Owner(original).transform.position, Owner(original).transform.rotation);
		}

		// Copies the object with its children and components; fields that point into the copied
		// hierarchy point at the copies, and arrays are copied.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = Owner(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Object item in map.Values) {
				if (!(item is Component) || item is Transform) continue;
				for (Type type = item.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(item);
						if (value is Array array) {
							array = (Array)array.Clone();
							for (int i = 0; i < array.Length; i++)
								if (array.GetValue(i) is Object element && map.ContainsKey(element)) array.SetValue(map[element], i);
							field.SetValue(item, array);
						} else if (value is Object reference && map.ContainsKey(reference)) field.SetValue(item, map[reference]);
					}
			}
			Engine.Wake(copy);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components) {
				if (component is Transform) continue;
				// MemberwiseClone copies every field, private ones too, whereas Unity's
				// Instantiate copies only serialized fields.
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour script) script.awoken = script.started = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		public static void Destroy(Object obj) {
			if ((object)obj != null) Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			Owner(target).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			// Activating only runs Awake on scripts not yet awake; Unity also calls OnEnable and
			// OnDisable, which this stub never does.
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			// No Awake runs here, unlike Unity on an active object; because Engine.Frame only
			// starts and updates awake scripts, a script added after its object was woken stays
			// idle until a SetActive call wakes it.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in components)
				if (component is T found) return found;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		// Calls the method of that name on every script of the object, as a UI button would.
		public void SendMessage(string methodName, object value = null) {
			Engine.Send(this, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(string methodName, object value = null) {
			Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, value));
		}

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(new Engine.Routine { owner = this, method = methodName, wait = time, frame = Time.frameCount });
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform value) {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}
	}
}
