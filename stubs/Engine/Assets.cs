// Stand-in for Unity's assets and the components that play or show them: Sprite, Material, AudioClip, AudioSource, Animation, MeshRenderer, Collider, AudioMixer.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An image asset; only its name.
	/// </summary>
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A material asset; only its name.
	/// </summary>
	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// A sound asset; only its name.
	/// </summary>
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Plays sounds. There is no device: each clip asked for is recorded in played, in order.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		/// <summary>
		/// Every clip asked for (Play records clip, PlayOneShot its argument).
		/// </summary>
		public List<AudioClip> played { get; } = new List<AudioClip>();

		public void Play()
		{
			played.Add(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}

	/// <summary>
	/// Plays an object's animation. Nothing moves here: plays counts the calls.
	/// </summary>
	public class Animation : Behaviour
	{
		public int plays { get; private set; }

		public bool Play()
		{
			plays++;
			return true;
		}
	}

	/// <summary>
	/// Draws a mesh with a material.
	/// </summary>
	public class MeshRenderer : Component
	{
		public Material material;
	}

	/// <summary>
	/// A physics shape; here only a component that can be tagged and passed to a trigger.
	/// </summary>
	public class Collider : Component
	{
	}
}

namespace UnityEngine.Audio
{
	/// <summary>
	/// A mixer whose exposed parameters SetFloat keeps and GetFloat reads back.
	/// </summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public AudioMixer(string name)
		{
			this.name = name;
		}

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return values.TryGetValue(name, out value);
		}
	}
}
