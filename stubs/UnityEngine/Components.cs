// Stands in for the Unity engine's built-in components (colliders, renderers, text, particles, audio); they hold their values, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool enabledFlag = true;
		// A disabled collider takes no taps.
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	// An axis-aligned box at the transform's world position, scaled by its lossy scale; Host.Step sends OnTriggerEnter2D when two start overlapping.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position, sa = transform.lossyScale, sb = other.transform.lossyScale;
			float ax = a.x + center.x * sa.x, ay = a.y + center.y * sa.y, bx = b.x + other.center.x * sb.x, by = b.y + other.center.y * sb.y;
			return Math.Abs(ax - bx) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
				&& Math.Abs(ay - by) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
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
		public Color color = Color.white;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material () { }
		public Material (Material source)
		{
			name = source.name; mainTexture = source.mainTexture; color = source.color;
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 GetTextureOffset (string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset (string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale (string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureScale (string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		bool enabledFlag = true, instanced;
		Material shared;
		public int sortingOrder;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		// The renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get { if (!instanced) { shared = shared != null ? new Material(shared) : new Material(); instanced = true; } return shared; }
			set { shared = value; instanced = true; }
		}
		public Material sharedMaterial { get { return shared ?? (shared = new Material()); } set { shared = value; instanced = false; } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public bool useWorldSpace = true;
		public float startWidth, endWidth;
		public Color startColor = Color.white, endColor = Color.white;

		public int vertexCount { get { return positions.Length; } }
		public void SetVertexCount (int count) { Array.Resize(ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition (int index) { return positions[index]; }
		public void SetWidth (float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors (Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1;
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public override string HostInfo { get { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; } }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float startSpeed { get; set; } = 5;
		public float startSize { get; set; } = 1;
		public float startLifetime { get; set; } = 5;
		public float emissionRate { get; set; } = 10;
		public Color startColor { get; set; } = Color.white;
		public bool loop { get; set; } = true;
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public void Play () { playing = true; }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void Clear () { }
		public void Emit (int count) { }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip (string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		double startedAt;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;

		// Playing until the clip's length has passed (or stopped; a loop plays on).
		public bool isPlaying { get { return playing && (object)clip != null && (loop || Host.time - startedAt < clip.length); } }
		public void Play () { playing = true; startedAt = Host.time; }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void PlayOneShot (AudioClip clip) { }
		public void PlayOneShot (AudioClip clip, float volumeScale) { }
		void OnEnable () { if (playOnAwake && (object)clip != null) Play(); }
		void OnDisable () { playing = false; }
	}
}
