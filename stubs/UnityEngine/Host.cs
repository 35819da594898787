// Stand-in for the game engine: the host's frame loop, scenes, coroutines, plain physics,
// visibility, time and input. The host (example/, the tests) registers scene builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public const float step = 0.02f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Action> scenes = new List<Action>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		internal static int scene = -1, pendingScene = -1, frame;
		internal static double time;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double until;
			public int frame;
			public bool endOfFrame, done;
		}

		/// <summary>Registers the builder of the next build index.</summary>
		public static void AddScene(Action build) => scenes.Add(build);

		/// <summary>Keeps a built object out of the scene, as a prefab to instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			roots.Remove(go);
			return go;
		}

		/// <summary>Drops every scene object and its coroutines, then builds scene i.</summary>
		public static void Load(int i)
		{
			foreach (GameObject go in Objects()) go.destroyed = true;
			roots.Clear();
			routines.Clear();
			contacts.Clear();
			scene = i;
			pendingScene = -1;
			scenes[i]();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / step); n > 0; n--) Frame();
		}

		/// <summary>
		/// One frame: Start for scripts not yet started, physics, input (such as a click), Update, due
		/// coroutines, visibility, end-of-frame coroutines, then destroys and a pending scene load.
		/// </summary>
		public static void Frame(Action input = null)
		{
			time += step;
			frame++;
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started).ToList())
			{
				b.started = true;
				Send(b, "Start");
			}
			Physics();
			input?.Invoke();
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started).ToList()) Send(b, "Update");
			Resume(false);
			Visibility();
			Resume(true);
			Input.last = new HashSet<KeyCode>(Input.held);
			foreach (GameObject go in doomed)
			{
				foreach (GameObject part in Tree(go)) part.destroyed = true;
				roots.Remove(go);
				go.transform.parent?.children.Remove(go.transform);
			}
			doomed.Clear();
			routines.RemoveAll(r => r.done || r.owner.gameObject.destroyed);
			if (pendingScene >= 0) Load(pendingScene);
		}

		public static void Hold(params KeyCode[] keys) => Input.held.UnionWith(keys);
		public static void Release(params KeyCode[] keys) => Input.held.ExceptWith(keys);

		/// <summary>Every object of the active scene, parents before children.</summary>
		public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Tree);

		static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		public static IEnumerable<T> Active<T>() =>
			Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>());

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls a message method found by name, private ones included.</summary>
		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (b.gameObject.destroyed || doomed.Contains(b.gameObject)) return;
			if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
				messages[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static void SendAll(GameObject go, string message, params object[] args)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner, routine = routine };
			routines.Add(r);
			Advance(r);
		}

		static void Advance(Routine r)
		{
			if (!r.routine.MoveNext())
			{
				r.done = true;
				return;
			}
			r.frame = frame;
			r.endOfFrame = r.routine.Current is WaitForEndOfFrame;
			r.until = r.routine.Current is WaitForSeconds w ? time + w.seconds - 1e-4 : 0;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.done || r.owner.gameObject.destroyed || r.endOfFrame != endOfFrame) continue;
				if (endOfFrame || (frame > r.frame && time >= r.until)) Advance(r);
			}
		}

		/// <summary>
		/// Moves dynamic and kinematic bodies, then sends OnCollisionEnter2D to both objects of each
		/// pair of solid boxes that starts to overlap, when at least one body is dynamic.
		/// </summary>
		static void Physics()
		{
			foreach (Rigidbody2D body in Active<Rigidbody2D>().ToList())
			{
				if (body.bodyType == RigidbodyType2D.Static) continue;
				if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity.y -= 9.81f * body.gravityScale * step;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity.x = 0;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity.y = 0;
				if (body.velocity.x != 0 || body.velocity.y != 0) body.transform.position += body.velocity * step;
				if (!body.freezeRotation) body.transform.angle += body.angularVelocity * step;
			}
			List<BoxCollider2D> boxes = Active<BoxCollider2D>().Where(b => !b.isTrigger).ToList();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					Vector3 pa = a.transform.position, pb = b.transform.position;
					if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
					if (a.GetComponent<Rigidbody2D>()?.bodyType != RigidbodyType2D.Dynamic && b.GetComponent<Rigidbody2D>()?.bodyType != RigidbodyType2D.Dynamic) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)) || doomed.Contains(a.gameObject) || doomed.Contains(b.gameObject)) continue;
					SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			contacts = now;
		}

		/// <summary>
		/// A 1 x 1 sprite that was in the first active camera's 16:9 view and has left it gets
		/// OnBecameInvisible.
		/// </summary>
		static void Visibility()
		{
			Camera cam = Active<Camera>().FirstOrDefault();
			if (cam == null) return;
			Vector3 c = cam.transform.position;
			foreach (SpriteRenderer r in Active<SpriteRenderer>().ToList())
			{
				Vector3 p = r.transform.position;
				bool seen = Math.Abs(p.x - c.x) < cam.orthographicSize * 16 / 9 + 0.5f && Math.Abs(p.y - c.y) < cam.orthographicSize + 0.5f;
				if (r.seen && !seen) SendAll(r.gameObject, "OnBecameInvisible");
				r.seen = seen;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime => Host.step;
		/// <summary>The stand-in's frames are simulated, so this is the same game clock.</summary>
		public static float realtimeSinceStartup => (float)Host.time;
	}

	public enum KeyCode { None, Space, Return, Escape, A, D, E, G, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, LeftShift, Mouse0, Mouse1 }

	/// <summary>Keys are held and released by the host between frames.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
		public static bool anyKeyDown => held.Any(k => !last.Contains(k));

		public static float GetAxis(string axis) => axis == "Horizontal"
			? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
			: Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);

		static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
			(GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>The load happens at the end of the frame; statics survive it.</summary>
		public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
	}
}
