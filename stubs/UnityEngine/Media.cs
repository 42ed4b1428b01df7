// Stand-in for the Unity engine, not Unity itself: textures, sounds, materials and particles carry
// only a name and the figures the scripts read; there is no renderer or sound device, so a sound
// that plays prints the clip's name.
namespace UnityEngine {
	public class Texture : Object {
		public Texture (string name) { this.name = name; }
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class ParticleSystem : Component {
		public float duration = 1f;
		public float startLifetime = 1f;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play () { play (clip); }
		public void PlayOneShot (AudioClip clip) { play (clip); }
		static void play (AudioClip clip) { Debug.Log ("sound: " + (clip == null ? "none" : clip.name)); }
	}
}
