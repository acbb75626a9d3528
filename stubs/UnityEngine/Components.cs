// Stand-ins for Unity's built-in components and assets that the scripts touch: Renderer, Material,
// Texture, Font, TextMesh, Collider/BoxCollider, RaycastHit, Camera (orthographic), AudioSource,
// AudioClip, ParticleEmitter, TextAsset. No drawing or sound: they keep the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
		public string text { get; private set; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			foreach (KeyValuePair<string, object> kv in source.properties) properties[kv.Key] = kv.Value;
		}

		public void SetColor(string propertyName, Color c)
		{
			if (propertyName == "_Color") color = c; else properties[propertyName] = c;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			if (propertyName == "_MainTex") mainTextureOffset = offset; else properties[propertyName] = offset;
		}
		public Vector2 GetTextureOffset(string propertyName)
		{
			return propertyName == "_MainTex" ? mainTextureOffset : (properties.ContainsKey(propertyName) ? (Vector2)properties[propertyName] : Vector2.zero);
		}
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		internal bool instanced;
		// the size of the drawn quad in its own space, for bounds
		public Vector3 meshSize = new Vector3(1, 1, 0);

		// As in Unity, the first access gives this renderer its own copy of its materials.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					instanced = true;
					for (int i = 0; i < sharedMaterials.Length; i++)
						sharedMaterials[i] = sharedMaterials[i] == null ? new Material() : new Material(sharedMaterials[i]);
				}
				return sharedMaterials;
			}
		}
		public Material material { get { return materials[0]; } set { sharedMaterials[0] = value; instanced = true; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(meshSize.x * s.x), Mathf.Abs(meshSize.y * s.y), Mathf.Abs(meshSize.z * s.z)));
			}
		}
	}

	public class TextMesh : Component
	{
		public Font font = new Font();
		public string text = "";
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }
		/// <summary>
		/// Here isPlaying stays true after Play until Stop, and PlayOneShot leaves it unchanged. In
		/// Unity it turns false when a non-looping clip ends, and it is true while a one-shot
		/// plays.
		/// </summary>
		public void Play() { isPlaying = true; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.active ? go.GetComponent<Camera>() : null;
					if (c == null || !c.enabled) continue;
					// Here the camera is chosen by the object name "Main Camera", or else the
					// first active, enabled camera. Unity picks only a camera tagged MainCamera
					// and gives null when there is none.
					if (go.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}
}
