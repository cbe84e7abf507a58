// Stand-in for what Unity's renderer, GUI, animation and audio would do (UnityEngine.dll can't be had
// here): plain holders that remember what the scripts set, so that the host can show it.
namespace UnityEngine
{
	public class Material : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
		public Material sharedMaterial;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class Animation : Behaviour
	{
		// The host reads the clip played last.
		public string played;
		public bool Play(string animation)
		{
			played = animation;
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		// The host reads how often it played.
		public int plays;
		public void Play() { plays++; }
	}
}
