// Stand-in for the Unity engine's built-in components and assets (not the real engine): renderers, collider, camera, audio, animator; nothing is drawn or played.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Sprite : Object
	{
		// Not part of the engine's API: a named placeholder for art.
		public Sprite(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class Camera : Behaviour
	{
		// The first enabled camera on an object active in the hierarchy.
		public static Camera main
		{
			get
			{
				foreach (GameObject root in Engine.roots)
				{
					foreach (Camera camera in root.GetComponentsInChildren<Camera>())
					{
						if (camera.enabled) return camera;
					}
				}
				return null;
			}
		}
	}

	public sealed class AudioClip : Object
	{
		// Not part of the engine's API: a named placeholder for a sound.
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	// Has no controller here: it stays in the state "Base Layer.Idle".
	public sealed class Animator : Behaviour
	{
		private static readonly int idleHash = StringToHash("Base Layer.Idle");

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name) hash = (hash ^ c) * 16777619;
				return (int)hash;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(idleHash); }
		public void SetFloat(int id, float value) { }
		public void SetTrigger(int id) { }
	}

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int fullPathHash) { this.fullPathHash = fullPathHash; }

		public int fullPathHash { get; }
	}
}
