// Stand-in for Unity's engine core: GameObject (components, activation, lookups by name and tag).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object of the scene (or an asset, see Host): a Transform plus components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformValue;
		internal bool activeSelfValue = true;

		/// <summary>
		/// False for an asset (made while Host.BuildingAssets was set): never updated or found.
		/// </summary>
		internal readonly bool inScene = !Host.BuildingAssets;

		public string tag { get; set; } = "Untagged";

		public Transform transform => transformValue;

		public bool activeSelf => activeSelfValue;

		public bool activeInHierarchy => activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			Attach(new Transform());
			if (inScene)
			{
				Host.objects.Add(this);
			}
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		/// <summary>
		/// A bare object, not yet in the scene, for Instantiate to fill.
		/// </summary>
		internal GameObject(string name, bool unused)
		{
			this.name = name;
		}

		internal void Attach(Component c)
		{
			c.gameObjectValue = this;
			components.Add(c);
			if (c is Transform t)
			{
				transformValue = t;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value)
			{
				activeSelfValue = value;
				Host.RefreshTree(this);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>
		/// Adds a component (a RectTransform replaces the Transform), then the components its
		/// [RequireComponent] attributes name that are missing; then Awake and OnEnable if active.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(transformValue))
				{
					((Transform)Activator.CreateInstance(type, true)).Replace(transformValue);
				}
				return transformValue;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { need.m_Type0, need.m_Type1, need.m_Type2 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			Host.Refresh(c);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		/// <summary>
		/// This object's and its descendants' components of type T, in hierarchy order; objects
		/// inactive in the hierarchy are skipped unless includeInactive.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(includeInactive, found);
			return found.ToArray();
		}

		void Collect<T>(bool includeInactive, List<T> found)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transformValue.children)
			{
				child.gameObject.Collect(includeInactive, found);
			}
		}

		/// <summary>
		/// The first active scene object with that name, wherever it is in the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.Find(g => g.activeInHierarchy && !g.destroyed && g.name == name);

		/// <summary>
		/// The first active scene object with that tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(g => g.activeInHierarchy && !g.destroyed && g.tag == tag);
	}
}
