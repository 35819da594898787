// Stand-in for the game engine: values, math, and the plain components the scripts use. Nothing is
// rendered; sounds are only recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// Any index but 0 or 1 gives z here, where Unity throws IndexOutOfRangeException for an
		/// index outside 0 to 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		/// <summary>Lands exactly on the target once it is within maxDistanceDelta.</summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public byte this[int i]
		{
			get => i == 0 ? r : i == 1 ? g : i == 2 ? b : a;
			set
			{
				if (i == 0) r = value;
				else if (i == 1) g = value;
				else if (i == 2) b = value;
				else a = value;
			}
		}
		public override string ToString() => $"({r}, {g}, {b}, {a})";
	}

	public static class Mathf
	{
		/// <summary>
		/// The tolerance here never falls below 1e-6, so 1e-7 and 5e-7 count as equal; Unity's
		/// shrinks with the values, down to eight times Mathf.Epsilon.
		/// </summary>
		public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		/// <summary>max is exclusive.</summary>
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class Sprite : Object
	{
		public Sprite(string name) => this.name = name;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color32 color = new Color32(255, 255, 255, 255);
		internal bool seen;
		public bool isVisible => seen;
	}

	public class Camera : Component
	{
		public Color32 backgroundColor;
		public float orthographicSize = 5f;
	}

	/// <summary>Nothing is drawn, so nothing is animated.</summary>
	public class Animator : Component
	{
		/// <summary>
		/// SetBool does nothing and stores nothing in this stub; Unity's Animator keeps the
		/// parameter for its transitions.
		/// </summary>
		public void SetBool(string name, bool value) { }
	}

	public class ParticleSystem : Component
	{
		float rate;
		public EmissionModule emission => new EmissionModule(this);

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) => this.system = system;
			public float rateOverTime
			{
				get => system.rate;
				set => system.rate = value;
			}
		}
	}

	/// <summary>Plays nothing: it records what it was told to play, for the host to print.</summary>
	public class AudioSource : Component
	{
		public static readonly List<string> played = new List<string>();
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;
		/// <summary>The clip last played and not stopped, until its length runs out; only Play with loop set repeats it.</summary>
		public AudioClip playing => current != null && (fromClip && loop || Host.time < until) ? current : null;
		AudioClip current;
		bool fromClip;
		double until;

		public void Play()
		{
			PlayOneShot(clip);
			fromClip = true;
		}
		public void PlayOneShot(AudioClip shot)
		{
			// Here a one-shot replaces the sound the source reports; Unity's PlayOneShot plays
			// over the current sound and leaves clip alone.
			current = shot;
			fromClip = false;
			until = Host.time + shot.length;
			played.Add(gameObject.name + ": " + shot.name);
		}
		public void Stop() => current = null;
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	/// <summary>Plain physics: mass 1, no bounce; a force is one 0.02 s push.</summary>
	public class Rigidbody2D : Component
	{
		public Vector3 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public RigidbodyType2D bodyType;
		public RigidbodyConstraints2D constraints;

		public bool freezeRotation
		{
			get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
			set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
		}

		public void AddForce(Vector3 force)
		{
			if (bodyType == RigidbodyType2D.Dynamic) velocity += force * Host.step;
		}

		public void AddTorque(float torque)
		{
			if (bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque;
		}
	}

	public class BoxCollider2D : Component
	{
		public Vector3 size = new Vector3(1, 1, 0);
		public bool isTrigger;
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}
}
