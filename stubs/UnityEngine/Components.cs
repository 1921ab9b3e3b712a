// A plain stand-in for the Unity engine: the components the game uses; sound is a line of text.
using System;

namespace UnityEngine
{
	// An axis-aligned box of side size around the object's position.
	public class Collider : Component
	{
		public float size = 1.0f;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Shader shader;
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Texture : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		private float endTime;

		public bool isPlaying => Time.time < endTime;

		// The sound device: writes the clip's name on a line of its own.
		public void Play()
		{
			if (clip == null)
				return;
			Console.WriteLine ("♪ " + clip.name);
			endTime = Time.time + clip.length;
		}

		public void Stop()
		{
			endTime = 0;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
