// Stand-in for the Unity engine, written from what src/ calls: objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public override string ToString() => name;

		// a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object obj) => obj != null;

		// a GameObject goes with its children; a component leaves its object
		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once in this stub, whereas Unity defers it to the end of
			// the current frame.
			if(obj is GameObject go) {
				Engine.scene.Remove(go);
				foreach(Component component in go.components) component.destroyed = true;
				foreach(Transform child in go.transform.children) Destroy(child.gameObject);
			} else if(obj is Component component) {
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		// clones the whole hierarchy, which is awoken at once
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);

		// public fields are copied, those pointing inside the original point at the clone's own parts; ready is called before Awake
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Action<GameObject> ready)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone(original as GameObject ?? ((Component)original).gameObject, null, map);
			// Only public instance fields of components are copied in this stub; Unity also copies
			// private fields marked SerializeField.
			foreach(var pair in map.Where(p => p.Key is Component))
				foreach(FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(pair.Key);
					if(value is Object inside && map.ContainsKey(inside)) value = map[inside];
					field.SetValue(pair.Value, value);
				}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			ready?.Invoke(clone);
			Engine.Awake(map.Values.OfType<GameObject>());
			return map[original];
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			go.transform.parent = parent;
			map[original] = go;
			foreach(Component component in original.components)
				map[component] = component is Transform ? go.transform : go.AddComponent(component.GetType());
			foreach(Transform child in original.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		// a new object is in the live scene
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.scene.Add(this);
		}

		public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(string type) =>
			AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(t => t != null));

		public static GameObject Find(string name) => Engine.scene.Find(o => o.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(o => o.tag == tag).ToArray();

		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Collider collider => GetComponent<Collider>();
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public Component GetComponent(string type) => owner.GetComponent(type);
		public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();
		public Rigidbody2D rigidbody2D => owner.rigidbody2D;
		public NetworkView networkView => owner.GetComponent<NetworkView>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	// positions and scales hang from the parent; the rotation is the transform's own
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		// keeps the local position
		public Transform parent
		{
			get => _parent;
			// Unity's parent setter keeps the world position instead of the local one.
			set {
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
			}
		}

		public Transform root => _parent == null ? this : _parent.root;

		public bool IsChildOf(Transform other) => ReferenceEquals(this, other) || (_parent != null && _parent.IsChildOf(other));

		public Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale);

		/// <summary>
		/// No rotation is applied here, unlike Unity's TransformPoint, which rotates the point too.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) => position + Scale(lossyScale, point);

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale);
		}

		static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}
}
