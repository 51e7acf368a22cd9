// Stand-in for the Unity engine: objects, components and their hierarchy, written for this game's scripts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// Destroys at once and takes only a GameObject, casting any other object to one; Unity
		/// also accepts components and defers the destruction until after the current frame's
		/// update.
		/// </summary>
		public static void Destroy(Object obj)
		{
			((GameObject)obj).Remove();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			(component != null ? component.gameObject : (GameObject)target).keep = true;
		}

		/// <summary>
		/// Searches only the components of active objects, so asking for GameObject finds nothing
		/// in this stub, unlike Unity, which also returns the GameObjects themselves.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.objects)
			{
				if(go.activeInHierarchy)
					found.AddRange(go.components.FindAll(type.IsInstanceOfType));
			}
			return found.ToArray();
		}

		// copies the object with its children and components; public fields that point into the copied tree point at the copy's own
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Takes only a GameObject; Unity also clones a component by copying its whole object
			// and returning the copy's matching component.
			GameObject copy = ((GameObject)original).Copy(copies);
			foreach(KeyValuePair<Object, Object> pair in copies)
			{
				// Only public instance fields are carried over; Unity also copies private fields
				// marked for serialization.
				foreach(FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(pair.Key);
					Object target;
					if(value is Object && copies.TryGetValue((Object)value, out target))
						value = target;
					field.SetValue(pair.Value, value);
				}
			}
			copy.Wake();
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal List<GameObject> children = new List<GameObject>();
		internal GameObject parent;
		internal bool keep;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			// Every new object gets a RectTransform in this stub, where Unity's constructor gives
			// a plain Transform.
			Add(typeof(RectTransform));
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get
			{
				return !destroyed && activeSelf && (parent == null || parent.activeInHierarchy);
			}
		}

		public Transform transform
		{
			get
			{
				return (Transform)components[0];
			}
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Add(typeof(T));
			Wake();
			return component;
		}

		public T GetComponent<T>()
		{
			foreach(Component component in components)
			{
				if(component is T)
					return (T)(object)component;
			}
			return default(T);
		}

		internal Component Add(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Awake for each component not yet awake, here and in the active children, once this is active in the hierarchy
		internal void Wake()
		{
			if(Engine.building || !activeInHierarchy)
				return;
			foreach(Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if(behaviour != null && !behaviour.awake && !destroyed)
					behaviour.Wake();
			}
			foreach(GameObject child in children.ToArray())
				child.Wake();
		}

		internal void Collect<T>(List<T> found)
		{
			foreach(Component component in components)
			{
				if(component is T)
					found.Add((T)(object)component);
			}
		}

		internal void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			Collect(found);
			foreach(GameObject child in children)
			{
				if(includeInactive || child.activeSelf)
					child.CollectInChildren(found, includeInactive);
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copies[this] = copy;
			copies[transform] = copy.transform;
			for(int i = 1; i < components.Count; i ++)
				copies[components[i]] = copy.Add(components[i].GetType());
			foreach(GameObject child in children)
				child.Copy(copies).transform.SetParent(copy.transform);
			return copy;
		}

		internal void Remove()
		{
			destroyed = true;
			components.ForEach(component => component.destroyed = true);
			foreach(GameObject child in children.ToArray())
				child.Remove();
			transform.SetParent(null);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get
			{
				return gameObject.transform;
			}
		}

		public override string name
		{
			get
			{
				return gameObject.name;
			}
			set
			{
				gameObject.name = value;
			}
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// the object itself is always searched; a child and its subtree only when it is active, unless includeInactive
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			gameObject.CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for(GameObject go = gameObject; go != null; go = go.parent)
				go.Collect(found);
			return found.ToArray();
		}
	}

	public class Transform : Component
	{
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public int childCount
		{
			get
			{
				return gameObject.children.Count;
			}
		}

		public Transform GetChild(int index)
		{
			return gameObject.children[index].transform;
		}

		public void SetParent(Transform parent)
		{
			GameObject go = gameObject;
			if(go.parent != null)
				go.parent.children.Remove(go);
			go.parent = parent != null ? parent.gameObject : null;
			if(go.parent != null)
				go.parent.children.Add(go);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Rect rect;
		internal bool sized;

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sized = true;
			if(axis == Axis.Horizontal)
				rect.width = size;
			else
				rect.height = size;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		// runs the routine at once up to its first yield; the engine's frames run the rest
		public void StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			if(coroutine.Next())
				Engine.coroutines.Add(coroutine);
		}

		internal void Wake()
		{
			awake = true;
			Call("Awake");
			Engine.starting.Add(this);
		}

		internal void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(info != null)
				info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
