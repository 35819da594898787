// Stand-in for the game engine: objects, components, the hierarchy, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies the whole hierarchy into the scene as "name(Clone)". Public fields (every field of
		/// the engine's own components) are copied, references into the original point at the copy,
		/// lists are copied fresh, and private fields keep their initial values.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Transform || pair.Key is GameObject) continue;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || engine)
							f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				}
			}
			Host.roots.Add(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name);
			Host.roots.Remove(copy);
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.angle = original.transform.angle;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value != null && map.TryGetValue(value, out object copy)) return copy;
			if (value is IList list && value.GetType().IsGenericType)
			{
				var fresh = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) fresh.Add(Remap(item, map));
				return fresh;
			}
			return value;
		}

		/// <summary>Removes a GameObject and its children at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) Host.doomed.Add(go);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.roots.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// A list that the inspector shows is never null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && typeof(IList).IsAssignableFrom(f.FieldType))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>The first active object of the scene with this name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.Objects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		/// <summary>Rotation about z in degrees; children do not turn with it.</summary>
		public float angle;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				if (value == null) return;
				value.children.Add(this);
				Host.roots.Remove(gameObject);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 right => new Vector3((float)Math.Cos(angle * Math.PI / 180), (float)Math.Sin(angle * Math.PI / 180), 0);

		public void Rotate(float x, float y, float z) => angle += z;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Host.Routine r in Host.routines)
				if (r.routine == routine) r.done = true;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }
}
