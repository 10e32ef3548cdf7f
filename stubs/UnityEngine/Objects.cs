// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and the components the game's scripts use (Camera, Renderer, Collider, Material, TextMesh,
// AudioSource), with the members they call. A scale is not inherited from a parent.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>
		/// A deep copy of the object, its children and their components, put into the scene and woken.
		/// </summary>
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = Copy(original, null);
			copy.name = original.name + "(Clone)";
			Engine.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent) {
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.active = original.active;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (!(c is Transform)) copy.components.Add(c.CopyTo(copy));
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool inScene = true;

		public string tag = "Untagged";
		public Transform transform { get; }

		/// <summary>
		/// A new object joins the current scene.
		/// </summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Active in the current scene: what the lifecycle runs and a hit test finds.
		/// </summary>
		internal bool live => inScene && activeInHierarchy;

		public void SetActive(bool value) {
			active = value;
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		/// <summary>
		/// The first active object of the scene with this name, or null.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject o in Engine.objects) {
				if (o.name == name && o.activeInHierarchy) return o;
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on every script of the object.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour m && Engine.Method(m.GetType(), methodName) != null) {
					received = true;
					Engine.Call(m, methodName, value);
				}
			}
			if (!received) throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component CopyTo(GameObject owner) {
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// The engine finds Awake, Start, Update and LateUpdate on a script by name, private ones too.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));

		internal override Component CopyTo(GameObject owner) {
			var m = (MonoBehaviour)base.CopyTo(owner);
			m.awoken = m.started = false;
			return m;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>
		/// The local position, rotation and scale stay as they are.
		/// </summary>
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Transform root => parent == null ? this : parent.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Transform FindChild(string name) => children.Find(c => c.name == name);

		/// <summary>
		/// Turns the forward axis toward the target, with no roll.
		/// </summary>
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			if (flat == 0 && d.y == 0) return;
			rotation = Quaternion.Euler((float)(Math.Atan2(-d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	/// <summary>
	/// An orthographic projection: orthographicSize is half the view's height in world units.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		/// <summary>
		/// The active camera tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject o in Engine.objects) {
					if (o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null) return o.GetComponent<Camera>();
				}
				return null;
			}
		}

		float halfWidth => orthographicSize * Screen.width / Screen.height;

		/// <summary>
		/// Pixels from the bottom left; z is the depth in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((p.x / halfWidth + 1) * 0.5f * Screen.width, (p.y / orthographicSize + 1) * 0.5f * Screen.height, p.z);
		}

		/// <summary>
		/// From 0,0 at the bottom left to 1,1 at the top right; z is the depth in front of the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			var p = new Vector3((position.x * 2 - 1) * halfWidth, (position.y * 2 - 1) * orthographicSize, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public class Renderer : Component {
		public Material material;

		/// <summary>
		/// The placeholder art is a unit cube scaled by the object.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.localScale);
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Placeholder art: a material is its name.
	/// </summary>
	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	[AttributeUsage(AttributeTargets.All)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
