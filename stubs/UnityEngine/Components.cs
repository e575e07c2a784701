// Stand-in for Unity's built-in components and assets (colliders, Rigidbody, renderers, meshes,
// textures, sprites, lights, camera, animator, audio, Resources). No physics forces, no rendering:
// each keeps the values the game reads back, and colliders give the trigger overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>The collider's box, centred on transform.position.</summary>
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
        }
    }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic = true;
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Set by the host: the drawn size, centred on transform.position.</summary>
        public Vector3 size = Vector3.one;
        public Material sharedMaterial = new Material();
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public int vertexCount { get; set; }
        public void CombineMeshes(CombineInstance[] combine) { vertexCount = combine.Sum(c => c.mesh.vertexCount); }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24, ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Reads nothing; complains, as Unity does, outside the end of a frame or outside the screen.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (!Engine.drawing) Debug.LogError("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
            if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height) Debug.LogError("Trying to read pixels out of bounds");
        }
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
        /// <summary>One world unit is ten pixels, the camera at the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x * 10, Screen.height / 2f + d.y * 10, d.z);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Nothing is animated here.</summary>
        public void SetFloat(string name, float value) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>Played whenever its object becomes active, as Unity does.</summary>
        public bool playOnAwake = true;
        internal bool active;
        public bool isPlaying { get; private set; }
        public int timesPlayed { get; private set; }
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.black;
    }

    public class AsyncOperation : YieldInstruction
    {
        readonly int frame = Time.frameCount;
        public bool isDone { get { return Time.frameCount > frame; } }
    }

    public static class Resources
    {
        /// <summary>No art ships here: a blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
