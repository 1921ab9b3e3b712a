// A plain stand-in for the Unity engine: objects, their components and the scene's own calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones the object with its tag and components into play, at the given place.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject (original.name);
			clone.tag = original.tag;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in original.components)
			{
				Component copy = (Component)component.MemberwiseClone ();
				copy.gameObject = clone;
				if (copy is Renderer renderer)
					renderer.material = (Material)renderer.material.MemberwiseClone ();
				if (copy is AudioSource source)
					source.Stop ();
				clone.components.Add (copy);
			}
			return clone;
		}

		// The components of that type on the objects in play.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.InPlay<T> ().ToArray ();
		}

		// Takes the object out of play at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyed.Add (obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform = new Transform ();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component> ();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add (this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;
	}
}
