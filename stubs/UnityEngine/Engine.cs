// A plain stand-in for the Unity engine: the scene, its frames, time, keys and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's two calls: start an empty scene, and run one frame of it.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static HashSet<Object> destroyed = new HashSet<Object> ();
		private static HashSet<Component> awoken = new HashSet<Component> ();
		private static HashSet<Component> started = new HashSet<Component> ();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void NewScene()
		{
			objects.Clear ();
			destroyed.Clear ();
			awoken.Clear ();
			started.Clear ();
			touching.Clear ();
			Time.time = 0;
			Time.deltaTime = 0;
			Input.held = Input.before = new KeyCode[0];
		}

		public static void RunFrame(float deltaTime, params KeyCode[] keys)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.before = Input.held;
			Input.held = keys;

			// Awake and Start run in the first frame an object is in play, unlike Unity, which
			// calls Awake when the object is instantiated.
			foreach (MonoBehaviour behaviour in InPlay<MonoBehaviour> ())
				if (awoken.Add (behaviour))
					Send (behaviour, "Awake");
			foreach (MonoBehaviour behaviour in InPlay<MonoBehaviour> ())
				if (started.Add (behaviour))
					Send (behaviour, "Start");
			foreach (MonoBehaviour behaviour in InPlay<MonoBehaviour> ())
				Send (behaviour, "Update");

			// Any two overlapping colliders on different objects get OnTriggerEnter both ways,
			// unlike Unity, which also needs a trigger collider and a Rigidbody.
			List<Collider> colliders = InPlay<Collider> ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders [i], b = colliders [j];
					Vector3 d = a.transform.position - b.transform.position;
					float reach = (a.size + b.size) / 2;
					if (a.gameObject == b.gameObject || Math.Abs (d.x) >= reach || Math.Abs (d.y) >= reach || Math.Abs (d.z) >= reach)
						continue;
					now.Add ((a, b));
					if (touching.Contains ((a, b)))
						continue;
					foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
						foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
							Send (behaviour, "OnTriggerEnter", other);
				}
			touching = now;

			objects.RemoveAll (destroyed.Contains);
			destroyed.Clear ();
		}

		internal static List<T> InPlay<T>()
		{
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		// Calls the message by name, private ones included, while the object is in play.
		private static void Send(MonoBehaviour behaviour, string message, params object[] args)
		{
			if (behaviour.gameObject.activeSelf)
				behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, args);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space }

	// The keys held this frame and in the frame before.
	public static class Input
	{
		internal static KeyCode[] held = new KeyCode[0], before = new KeyCode[0];

		public static bool GetKey(KeyCode key) => held.Contains (key);
		public static bool GetKeyDown(KeyCode key) => held.Contains (key) && !before.Contains (key);
		public static bool GetKeyUp(KeyCode key) => before.Contains (key) && !held.Contains (key);
	}

	// Assets from the Resources folder beside the program, and the scene's inactive prefabs.
	public static class Resources
	{
		public static T Load<T>(string name) where T : Object
		{
			string path = Path.Combine (AppContext.BaseDirectory, "Resources", name);
			if (typeof (T) == typeof (Texture) && File.Exists (path + ".png"))
				return new Texture { name = name } as T;
			if (typeof (T) == typeof (AudioClip) && File.Exists (path + ".wav"))
			{
				// A plain WAV header: bytes per second at 28, the data's size at 40.
				byte[] wav = File.ReadAllBytes (path + ".wav");
				return new AudioClip { name = name, length = BitConverter.ToInt32 (wav, 40) / (float)BitConverter.ToInt32 (wav, 28) } as T;
			}
			// Unlike Unity's Resources.Load, which reads only assets, this stub also looks up an
			// inactive scene object of that name.
			return Engine.objects.Find (o => o.name == name && !o.activeSelf) as T;
		}
	}
}
