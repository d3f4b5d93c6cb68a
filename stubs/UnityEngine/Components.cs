// Stands in for the Unity engine's built-in components (colliders, renderers, text, particles, audio); they hold their values, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		// A disabled collider takes no taps.
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour { }

	// An axis-aligned box of size at the transform's world position, scaled by its lossy scale; Host.Step sends OnTriggerEnter2D when two start overlapping.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position, sa = transform.lossyScale, sb = other.transform.lossyScale;
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
				&& Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	// A blank placeholder (art is not loaded).
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material () { }
		public Material (Material source) { name = source.name; mainTexture = source.mainTexture; offsets = new Dictionary<string, Vector2>(source.offsets); }
		public Vector2 GetTextureOffset (string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset (string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		[NonSerialized] bool instanced;
		Material shared;

		public bool enabled { get; set; } = true;
		// The renderer's own copy of the shared material, made on first use (a clone makes its own again).
		public Material material
		{
			get { if (!instanced) { shared = (object)shared != null ? new Material(shared) : new Material(); instanced = true; } return shared; }
		}
		public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; instanced = false; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public int vertexCount { get { return positions.Length; } }
		public void SetVertexCount (int count) { Array.Resize(ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition (int index) { return positions[index]; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1;
		public override string HostInfo { get { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; } }
	}

	public class ParticleSystem : Component
	{
		public float startSpeed { get; set; } = 5;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play () { }
		public void Stop () { }
	}
}
