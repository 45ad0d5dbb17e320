// Stand-in for Unity's UnityEngine engine API: rendering data (renderers, particles, camera, sprites, textures); nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        [field: SerializeField] public float time { get; set; } = 5;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
        DXT1 = 10
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mip-chain flag are ignored in this stub; Unity allocates the texture in
        /// that format, with mipmaps when the flag is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
    }
}
