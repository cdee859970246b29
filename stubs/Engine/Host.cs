// Stand-in for Unity's player loop: the scene, the frame loop in simulated time, and the lifecycle calls.
//
// Assets: a GameObject made (with `new GameObject`, AddComponent or Instantiate) while
// Host.BuildingAssets is true is an asset, e.g. a prefab for Resources.Register:
//     Host.BuildingAssets = true;
//     GameObject robot = new GameObject("Robot"); robot.AddComponent<RobotController>(); ...
//     Host.BuildingAssets = false;
//     Resources.Register("Robot", robot);
// An asset is never in the scene: it gets no Awake, OnEnable or Update, Find does not see it, and
// it survives LoadScene (Reset drops it with Resources). Instantiate of an asset, made while
// BuildingAssets is false, puts the copy into the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The frame loop the host drives in simulated time.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// One frame of simulated time.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		const double FixedStep = 0.02;

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), (MethodInfo method, bool noArgs)> methods = new Dictionary<(Type, string), (MethodInfo, bool)>();

		/// <summary>
		/// The scene's GameObjects (all depths), in creation order.
		/// </summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static int frame;
		internal static int fixedStep;
		internal static double now;
		internal static int pendingScene = -1;

		/// <summary>
		/// While true, new GameObjects are assets (see the top of this file).
		/// </summary>
		public static bool BuildingAssets { get; set; }

		/// <summary>
		/// Raised at the start of every frame.
		/// </summary>
		public static event Action onBeforeFrame;

		/// <summary>
		/// The index of the scene loaded last; -1 before any.
		/// </summary>
		public static int loadedScene { get; private set; } = -1;

		/// <summary>
		/// The root objects of the scene, in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Roots => objects.FindAll(g => !g.destroyed && g.transform.parent == null);

		/// <summary>
		/// build() creates the scene's GameObjects.
		/// </summary>
		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		/// <summary>
		/// At once: destroys every scene object (OnDisable, OnDestroy), keeps the assets, runs the
		/// scene's build.
		/// </summary>
		public static void LoadScene(int index)
		{
			if (!scenes.TryGetValue(index, out Action build))
			{
				throw new ArgumentException("Scene " + index + " is not registered.");
			}
			EmptyScene();
			loadedScene = index;
			build();
		}

		/// <summary>
		/// Runs one frame: time, onBeforeFrame, fixed steps (FixedUpdate, then WaitForFixedUpdate
		/// coroutines), Start for components not yet started, Update, coroutines and Invoke calls
		/// that are due, then the Destroy queue and a pending SceneManager.LoadScene.
		/// </summary>
		public static void Frame()
		{
			frame++;
			now = frame / 60.0;
			Time.time = (float)now;
			onBeforeFrame?.Invoke();
			Time.deltaTime = Time.fixedDeltaTime;
			while ((fixedStep + 1) * FixedStep <= now + 1e-9)
			{
				fixedStep++;
				ForEachLive(c => c.started, "FixedUpdate");
				Coroutine.Resume(true);
			}
			Time.deltaTime = FrameTime;
			ForEachLive(c => !c.started && (c.started = true), "Start");
			ForEachLive(c => c.started, "Update");
			Coroutine.Resume(false);
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				Kill(obj);
			}
			objects.RemoveAll(g => g.destroyed);
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
			Input.Clear();
		}

		/// <summary>
		/// Runs frames until that much simulated time has passed.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
			{
				Frame();
			}
		}

		/// <summary>
		/// Empties the scene and clears time, scenes, assets, resources and Input; for tests.
		/// </summary>
		public static void Reset()
		{
			EmptyScene();
			scenes.Clear();
			Resources.Clear();
			Input.Clear();
			BuildingAssets = false;
			loadedScene = -1;
			frame = 0;
			fixedStep = 0;
			now = 0;
			Time.time = 0f;
			Time.deltaTime = FrameTime;
		}

		/// <summary>
		/// Calls method (any visibility) on every active and enabled MonoBehaviour of the scene that
		/// has it; one without parameters is called without args.
		/// </summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c.live && c is MonoBehaviour)
					{
						Call(c, method, args);
					}
				}
			}
		}

		/// <summary>
		/// Calls a component's method by name (any visibility, the most derived; none: nothing).
		/// An exception is reported, not thrown. Returns what the method returned.
		/// </summary>
		internal static object Call(Component c, string method, params object[] args)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, method), out (MethodInfo method, bool noArgs) found))
			{
				for (Type t = type; found.method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					found.method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == method);
				}
				found.noArgs = found.method?.GetParameters().Length == 0;
				methods[(type, method)] = found;
			}
			if (found.method == null)
			{
				return null;
			}
			try
			{
				return found.method.Invoke(c, found.noArgs ? null : args);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		/// <summary>
		/// Prints an exception as Unity's console shows it.
		/// </summary>
		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}

		/// <summary>
		/// Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
		/// </summary>
		internal static void Refresh(Component c)
		{
			GameObject g = c.gameObject;
			bool active = g.inScene && !g.destroyed && g.activeInHierarchy;
			if (!active)
			{
				Coroutine.Stop(c);
			}
			else if (!c.awoken)
			{
				c.awoken = true;
				Message(c, "Awake");
				active = g.inScene && !g.destroyed && g.activeInHierarchy;
			}
			bool live = active && !c.destroyed && (!(c is Behaviour b) || b.enabled);
			if (live != c.live)
			{
				c.live = live;
				Message(c, live ? "OnEnable" : "OnDisable");
			}
		}

		/// <summary>
		/// Refresh for every component of the object and its descendants.
		/// </summary>
		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				Refresh(c);
			}
			foreach (Transform child in g.transform)
			{
				RefreshTree(child.gameObject);
			}
		}

		/// <summary>
		/// Destroys an object now: OnDisable, OnDestroy; a GameObject's children too.
		/// </summary>
		static void Kill(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject g)
			{
				foreach (Component c in g.components.ToArray())
				{
					Kill(c);
				}
				foreach (Transform child in g.transform)
				{
					Kill(child.gameObject);
				}
				g.transform.parent?.children.Remove(g.transform);
				g.transform.destroyed = true;
				g.destroyed = true;
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c.live)
				{
					c.live = false;
					Message(c, "OnDisable");
				}
				Coroutine.Stop(c);
				Coroutine.invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
				if (c.awoken)
				{
					Message(c, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Component))
			{
				obj.destroyed = true;
			}
		}

		static void EmptyScene()
		{
			foreach (GameObject g in Roots)
			{
				Kill(g);
			}
			objects.Clear();
			destroyQueue.Clear();
			Coroutine.running.Clear();
			Coroutine.invokes.Clear();
			pendingScene = -1;
		}

		/// <summary>
		/// A lifecycle message; only MonoBehaviours get them.
		/// </summary>
		static object Message(Component c, string method) => c is MonoBehaviour ? Call(c, method) : null;

		/// <summary>
		/// Sends a lifecycle message to each live component of the scene that passes the filter.
		/// Start's filter marks the component started; a Start that is a coroutine is started.
		/// </summary>
		static void ForEachLive(Func<Component, bool> filter, string method)
		{
			foreach (GameObject g in objects.ToArray())
			{
				for (int i = 0; i < g.components.Count && !g.destroyed && g.activeInHierarchy; i++)
				{
					Component c = g.components[i];
					if (c.live && c is MonoBehaviour mono && filter(c) && Message(c, method) is System.Collections.IEnumerator routine)
					{
						mono.StartCoroutine(routine);
					}
				}
			}
		}
	}
}
