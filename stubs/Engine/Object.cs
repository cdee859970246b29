// Stand-in for Unity's engine core: Object (names, Unity's null for destroyed objects, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// The base of everything in a scene or asset. A destroyed Object compares equal to null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override string ToString() => name;

		/// <summary>
		/// Destroys a GameObject (with its children) or a component at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Host.destroyQueue.Add(obj);
			}
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Copy(original);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, true, position, rotation);

		/// <summary>
		/// Copies a GameObject's hierarchy (a component copies its object's and returns the copy's
		/// counterpart; anything else is cloned). The copy is a root of the scene (of the assets
		/// while Host.BuildingAssets is set), named "X(Clone)".
		/// </summary>
		static Object Copy(Object original, bool place = false, Vector3 position = default, Quaternion rotation = default)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component component ? component.gameObject : original as GameObject;
			if (source == null)
			{
				Object clone = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyObjects(source, map, made);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component from)
				{
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			root.transform.parentTransform = null;
			if (place)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			if (root.inScene)
			{
				Host.objects.AddRange(made);
				Host.RefreshTree(root);
			}
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject source, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			made.Add(copy);
			foreach (Component c in source.components)
			{
				Component twin = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(twin);
				map[c] = twin;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyObjects(child.gameObject, map, made);
			}
			return copy;
		}

		/// <summary>
		/// Copies every instance field declared below the engine's own base classes, shallowly,
		/// except as Redirect says.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(to, Redirect(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b)
			{
				((Behaviour)to).enabledValue = b.enabledValue;
			}
		}

		/// <summary>
		/// A value as the copy holds it: an Object of the copied hierarchy becomes its copy; an
		/// array or List becomes a new one (its items redirected, so no two objects share one); a
		/// UnityEvent, delegate or lambda closure that refers into the hierarchy becomes a new one
		/// referring to the copies; anything else is shared.
		/// </summary>
		static object Redirect(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (map.TryGetValue(value, out object copy))
			{
				return copy;
			}
			if (value is Object)
			{
				return value;
			}
			if (value is UnityEventBase unityEvent)
			{
				return unityEvent.Copy(target => Redirect(target, map));
			}
			if (value is Delegate del)
			{
				Delegate result = null;
				bool changed = false;
				foreach (Delegate call in del.GetInvocationList())
				{
					object target = Redirect(call.Target, map);
					changed |= target != call.Target;
					result = Delegate.Combine(result, target == call.Target ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
				}
				return changed ? result : value;
			}
			if (value is Array || value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copyList = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
				for (int i = 0; i < list.Count; i++)
				{
					if (copyList is Array)
					{
						copyList[i] = Redirect(list[i], map);
					}
					else
					{
						copyList.Add(Redirect(list[i], map));
					}
				}
				return copyList;
			}
			if (value.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
			{
				object closure = RuntimeHelpers.GetUninitializedObject(value.GetType());
				bool changed = false;
				map[value] = closure;
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object old = f.GetValue(value);
					object now = Redirect(old, map);
					changed |= now != old;
					f.SetValue(closure, now);
				}
				map.Remove(value);
				return changed ? closure : value;
			}
			return value;
		}
	}
}
