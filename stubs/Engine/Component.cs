// Stand-in for Unity's engine core: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and RequireComponent.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		internal GameObject gameObjectValue;
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// True between OnEnable and OnDisable (active in the scene, enabled, awake).
		/// </summary>
		internal bool live;

		public GameObject gameObject => gameObjectValue;

		public Transform transform => gameObjectValue.transform;

		public override string name
		{
			get => gameObjectValue.name;
			set => gameObjectValue.name = value;
		}

		public string tag
		{
			get => gameObjectValue.tag;
			set => gameObjectValue.tag = value;
		}

		public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);

		public T GetComponent<T>() => gameObjectValue.GetComponent<T>();

		public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
	}

	/// <summary>
	/// A component that can be switched off: enabled false calls OnDisable, true OnEnable.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue != value)
				{
					enabledValue = value;
					Host.Refresh(this);
				}
			}
		}
	}

	/// <summary>
	/// A script: gets Awake, OnEnable, Start, Update, FixedUpdate, OnDisable and OnDestroy
	/// (any visibility) from the Host, and runs coroutines.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine to its first yield at once; the Host resumes it later. Refused (an
		/// error is logged, null returned) while the object is inactive.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.inScene || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Coroutine.running.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() => Coroutine.Stop(this);

		/// <summary>
		/// Calls the named method (any visibility, no arguments) after that many seconds.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Coroutine.invokes.Add(new Coroutine.Invocation { owner = this, method = methodName, due = Host.now + time, frame = Host.frame });
		}

		/// <summary>
		/// Cancels all of this component's pending Invoke calls.
		/// </summary>
		public void CancelInvoke() => Coroutine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
	}

	/// <summary>
	/// Names components that AddComponent adds along with the one carrying it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}
}
