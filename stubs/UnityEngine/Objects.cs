// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms,
// with the scene they live in. Only what the game's scripts call, plus SendMessage for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public string name { get; set; }

		// A destroyed object equals null and is false, as in Unity.
		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == other as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		// Clones a game object with its children and components; references inside the copied
		// tree point at the copies, and each renderer gets its own material.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(copies);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object made in copies.Values) {
				if (made is MonoBehaviour) {
					for (Type type = made.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
						foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							Object value = field.GetValue(made) as Object;
							if (value != null && copies.ContainsKey(value)) {
								field.SetValue(made, copies[value]);
							}
						}
					}
				}
			}
			copy.Wake();
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			// Engine.Step removes only game objects from the doomed list, so destroying a lone
			// component here does nothing, unlike Unity, which removes that component.
			if (obj) {
				Engine.doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		Transform ownTransform;

		public bool isStatic { get; set; }

		public GameObject(string name) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.scene.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// No OnEnable or OnDisable is called in this stub, unlike Unity, which calls them when an
		/// object's active state changes.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component {
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.owner = this;
			components.Add(component);
			Wake();
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Names are compared whole in this stub, while Unity treats a name with slashes as a path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.scene) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		// Host: calls the named method on this object's behaviours (mouse events, editor calls).
		public void SendMessage(string methodName) {
			// A method that no behaviour has is skipped silently here, while Unity's default logs
			// an error for a missing receiver.
			foreach (Component component in components.ToArray()) {
				if (component is MonoBehaviour) {
					((MonoBehaviour)component).Call(methodName);
				}
			}
		}

		// Awake runs once on each behaviour of an object that is active in the hierarchy.
		internal void Wake() {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component component in components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.awake) {
					behaviour.awake = true;
					behaviour.Call("Awake");
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.Wake();
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.isStatic = isStatic;
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components) {
				if (component != transform) {
					Component made = component.Copy();
					made.owner = copy;
					copy.components.Add(made);
					copies[component] = made;
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.Copy(copies).transform.Attach(copy.transform);
			}
			return copy;
		}

		internal void Remove() {
			destroyed = true;
			Engine.scene.Remove(this);
			foreach (Component component in components) {
				component.destroyed = true;
			}
			foreach (Transform child in transform) {
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public GUIText guiText { get { return owner.guiText; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public AudioSource audio { get { return owner.audio; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour {
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool awake;
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Advance()) {
				Engine.coroutines.Add(coroutine);
			}
		}

		internal override Component Copy() {
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.awake = false;
			copy.started = false;
			return copy;
		}

		// Finds the method by name whatever its access modifier, as Unity does.
		internal void Call(string methodName) {
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType) {
					method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = method;
			}
			if (method != null) {
				method.Invoke(this, null);
			}
		}
	}

	internal class Coroutine {
		MonoBehaviour owner;
		IEnumerator routine;
		float resumeTime;
		int yieldFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		// Runs to the next yield; false once the routine is done.
		internal bool Advance() {
			if (!routine.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
			yieldFrame = Engine.frame;
			return true;
		}

		// A yield of null resumes on the next frame, a WaitForSeconds once its time has passed.
		internal bool Resume() {
			// A coroutine stops only when its owner is destroyed in this stub; Unity also stops it
			// when the object is deactivated.
			if (!owner) {
				return false;
			}
			if (Engine.frame > yieldFrame && Time.time >= resumeTime) {
				return Advance();
			}
			return true;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		Vector3 ownPosition;
		Quaternion ownRotation = Quaternion.identity;
		Vector3 ownScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 localPosition {
			get { return ownPosition; }
			set { ownPosition = value; }
		}

		internal Quaternion localRotation {
			get { return ownRotation; }
			set { ownRotation = Quaternion.Normalized(value); }
		}

		public Vector3 localScale {
			get { return ownScale; }
			set { ownScale = value; }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? ownScale : Scale(parentTransform.lossyScale, ownScale, false); }
		}

		public Vector3 position {
			get { return parentTransform == null ? ownPosition : parentTransform.position + parentTransform.rotation * Scale(parentTransform.lossyScale, ownPosition, false); }
			set { ownPosition = parentTransform == null ? value : Scale(parentTransform.lossyScale, Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), true); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? ownRotation : parentTransform.rotation * ownRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * Quaternion.Normalized(value); }
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				Attach(value);
				position = worldPosition;
				rotation = worldRotation;
				ownScale = value == null ? worldScale : Scale(value.lossyScale, worldScale, true);
				gameObject.Wake();
			}
		}

		internal void Attach(Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			if (relativeTo == Space.World) {
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			} else {
				localRotation = localRotation * Quaternion.Euler(eulerAngles);
			}
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		static Vector3 Scale(Vector3 by, Vector3 v, bool divide) {
			if (!divide) {
				return new Vector3(v.x * by.x, v.y * by.y, v.z * by.z);
			}
			return new Vector3(by.x == 0 ? 0 : v.x / by.x, by.y == 0 ? 0 : v.y / by.y, by.z == 0 ? 0 : v.z / by.z);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
