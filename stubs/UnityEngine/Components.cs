// Stand-in for the Unity engine (UnityEngine.dll), not a rebuild of it: textures with a real pixel buffer
// (the screen is a blank buffer, as there is no renderer), materials, renderers, plain physics bodies and
// colliders, audio, particles, the animator, the camera, the webcam and Resources (filled by the host).
using System;
using System.Linq;

namespace UnityEngine {
    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture : Object {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture {
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) => Resize(width, height);
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
            for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }
        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; return true; }
        /// <summary>Reads the screen, a blank black buffer here, into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY) {
            int w = (int)source.width, h = (int)source.height;
            SetPixels(destX, destY, w, h, Enumerable.Repeat(new Color(0, 0, 0), w * h).ToArray());
            Debug.Log($"Texture2D.ReadPixels: {w}x{h} of the screen read into a {width}x{height} texture");
        }
    }

    public class Sprite : Object {
        public Texture2D texture { get; }
        public Sprite(Texture2D texture, string name = "") { this.texture = texture; this.name = name; }
    }

    public class Material : Object {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name + " (Instance)"; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component {
        public Material[] sharedMaterials = new Material[1];
        bool instanced;
        public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials = new[] { value }; }
        /// <summary>A copy of its own on first read, as in Unity.</summary>
        public Material material {
            get { if (!instanced && sharedMaterial != null) { sharedMaterials[0] = new Material(sharedMaterial); instanced = true; } return sharedMaterial; }
            set { sharedMaterial = value; instanced = false; }
        }
        /// <summary>
        /// Unity's materials getter gives instanced copies, but this one returns the shared array
        /// itself.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set { sharedMaterials = value; instanced = false; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A non-kinematic body falls under gravity and moves by its velocity in the host's frame.</summary>
    public class Rigidbody : Component {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;
        /// <summary>
        /// Velocity changes at once by force times 0.02, with no mass, where Unity applies the
        /// force in the next physics step using the body's mass.
        /// </summary>
        public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * 0.02f;
        public void AddRelativeTorque(Vector3 torque) => angularVelocity += transform.rotation * torque * 0.02f;
    }

    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class MeshCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Collision {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public class AudioClip : Object {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f, pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or disable; in Unity it ends when a non-looping clip
        /// finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null && enabled && gameObject.activeInHierarchy;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Debug.Log($"AudioSource {name}: one shot of {clip.name}");
        void OnDisable() => isPlaying = false;
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        /// <summary>
        /// Clear here also sets isPlaying false; in Unity it removes the particles and the system
        /// keeps playing.
        /// </summary>
        public void Clear(bool withChildren = true) => isPlaying = false;
    }

    public class Animator : Behaviour {
        /// <summary>
        /// Only logs; no parameter is set, unlike Unity.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log($"Animator {this.name}: trigger {name}");
    }

    public enum CameraClearFlags { Skybox = 1, Depth = 3 }

    public class Camera : Behaviour {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera; here it is the first
        /// camera on an active object, with no tag or enabled check.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public struct WebCamDevice {
        public string name { get; set; }
    }

    public class WebCamTexture : Texture {
        public string deviceName;
        public bool isPlaying { get; private set; }
        /// <summary>The host's cameras: two, back and front, unless it says otherwise.</summary>
        public static WebCamDevice[] devices => (WebCamDevice[])Host.cameras.Clone();
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) {
            this.deviceName = deviceName ?? (Host.cameras.Length > 0 ? Host.cameras[0].name : null);
            width = requestedWidth; height = requestedHeight;
        }
        public void Play() => isPlaying = Host.cameras.Any(d => d.name == deviceName);
        public void Stop() => isPlaying = false;
    }

    /// <summary>The asset store that a scene would ship, filled by the host through Host.assets.</summary>
    public static class Resources {
        public static T Load<T>(string path) where T : Object => Host.assets.TryGetValue(path, out var o) ? o as T : null;
        public static Object[] LoadAll(string path) => Host.assets.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).ToArray();
    }
}
