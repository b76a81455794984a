// Stand-in for the Unity engine (UnityEngine): textures, sprites, sound, animation, the camera
// feed, renderers, colliders, cameras and ray casts. Nothing is drawn or heard: each keeps its state
// for the host. A ray cast tests the collider's box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>Takes the width and height from a PNG's header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the size is read from the header, and no pixels are kept. JPG data gives false
            // here, while Unity's LoadImage also decodes JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot, pixelsPerUnit, extrude and meshType arguments are ignored; only the texture
        /// and rect are kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            return new Sprite { texture = texture, rect = rect };
        }

        public override string ToString() { return "Sprite " + rect.width + "x" + rect.height; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

        /// <summary>
        /// volumeScale is ignored; the clip is logged and recorded in played instead of being
        /// heard.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("[Audio] " + name + " plays " + (clip ? clip.name : "nothing"));
            played.Add(clip);
        }
    }

    public sealed class Animator : Behaviour
    {
        public bool inPlayback { get; private set; }
        public void StartPlayback() { inPlayback = true; }
        public void StopPlayback() { inPlayback = false; }
    }

    /// <summary>Plays when the host's phone has a camera; without one, Play throws.</summary>
    public sealed class WebCamTexture : Texture
    {
        public static bool deviceAvailable = true;
        public bool isPlaying { get; private set; }

        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play()
        {
            if (!deviceAvailable) throw new InvalidOperationException("No camera device found");
            isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    /// <summary>A 3D collider: a box of the object's scale (times size for a BoxCollider).</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Vector3 Size { get { return Vector3.one; } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
    }

    /// <summary>A 2D collider: a 1x1 box of the object's scale in its xy plane.</summary>
    public class Collider2D : Behaviour { }

    public sealed class PolygonCollider2D : Collider2D { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled))
            {
                // The box is centred on the object's position and aligned to the world axes, so
                // the object's rotation is ignored, unlike Unity's colliders.
                Vector3 half = Vector3.Scale(c.transform.lossyScale, c.Size) * 0.5f;
                float? d = HitBox(ray, c.transform.position, new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)));
                if (d.HasValue && d.Value < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = d.Value };
            }
            return hitInfo.collider != null;
        }

        internal static float? HitBox(Ray ray, Vector3 centre, Vector3 half)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { half.x, half.y, half.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (Math.Abs(o[i]) > h[i]) return null;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            // A ray that starts inside the box keeps near at 0 and so counts as a hit at distance
            // 0. In Unity, a ray cast does not detect colliders that contain its origin.
            return near;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled))
            {
                Vector3 half = c.transform.lossyScale * 0.5f;
                float distance = Vector3.Dot(c.transform.position - ray.origin, ray.direction);
                if (Physics.HitBox(ray, c.transform.position, new Vector3(Math.Abs(half.x), Math.Abs(half.y), float.MaxValue / 4)).HasValue && distance < best)
                {
                    best = distance;
                    hit = new RaycastHit2D { collider = c };
                }
            }
            return hit;
        }
    }

    /// <summary>An orthographic camera looking along its forward axis.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Here this is the first enabled camera found, with no tag check. In Unity, Camera.main is
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled); } }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + transform.right * ((position.x - Screen.width / 2f) * UnitsPerPixel)
                + transform.up * ((position.y - Screen.height / 2f) * UnitsPerPixel);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 relative = position - transform.position;
            return new Vector3(Vector3.Dot(relative, transform.right) / UnitsPerPixel + Screen.width / 2f,
                Vector3.Dot(relative, transform.up) / UnitsPerPixel + Screen.height / 2f, Vector3.Dot(relative, transform.forward));
        }
    }
}
