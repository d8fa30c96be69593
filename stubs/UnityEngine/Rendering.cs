// Stand-in for the game engine: rendering and sound kept as plain data, and orthographic cameras.
// Nothing is drawn or heard. Not the engine itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped in this stub, unlike Unity, where the texture is created at
		/// that size and reports it.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>Its size in units of pixelsPerUnit pixels, around its pivot.</summary>
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				// The pivot is kept as given to Create, as a fraction of the rect, and used that
				// way here, whereas Unity's Sprite.pivot reports it in pixels. A pivot of (0.5,
				// 0.5) centres the bounds on zero.
				var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
				return new Bounds(center, size);
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite { rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds b = sprite.bounds;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
	}

	/// <summary>Draws a TextMesh; its bounds are reckoned from the text and font size.</summary>
	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				TextMesh tm = GetComponent<TextMesh>();
				float h = tm == null ? 0 : 0.1f * (tm.fontSize == 0 ? 13 : tm.fontSize);
				return new Bounds(transform.position, new Vector3(tm == null ? 0 : h * 0.6f * tm.text.Length, h, 0));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset { get; set; }
	}

	/// <summary>Screen text, drawn by printing it when it changes.</summary>
	public class GUIText : Behaviour
	{
		string text_ = string.Empty;
		public string text
		{
			get { return text_; }
			set { if (value != text_) EngineHost.print(name + ": " + value); text_ = value; }
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

	/// <summary>An orthographic camera looking along its forward; the screen is Screen.width x Screen.height.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
		}
		public static Camera[] allCameras
		{
			get { return Engine.Live<Camera>().Where(c => c.enabled).ToArray(); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
			float y = (position.y / Screen.height - 0.5f) * 2 * orthographicSize;
			return new Ray(transform.position + transform.right * x + transform.up * y, transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				(local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays a clip as data: it counts as playing until its length has passed, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		double startedAt = -1;
		readonly List<KeyValuePair<AudioClip, double>> oneShots = new List<KeyValuePair<AudioClip, double>>();

		internal override void OnWake() { if (playOnAwake && clip != null) Play(); }

		public bool isPlaying
		{
			// pitch is stored but never read in this stub, so a clip counts as playing for exactly
			// its length, whereas in Unity a pitch other than 1 changes how long it plays.
			get { return startedAt >= 0 && clip != null && (loop || Engine.time < startedAt + clip.length); }
		}

		public void Play() { if (enabled) startedAt = Engine.time; }
		public void Stop() { startedAt = -1; oneShots.Clear(); }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (enabled && clip != null) oneShots.Add(new KeyValuePair<AudioClip, double>(clip, Engine.time + clip.length));
		}

		/// <summary>The clips sounding now: the played clip and one-shots not yet over.</summary>
		public IEnumerable<AudioClip> Sounding()
		{
			if (isPlaying) yield return clip;
			foreach (var shot in oneShots) if (Engine.time < shot.Value) yield return shot.Key;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
}
