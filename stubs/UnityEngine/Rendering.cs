// Stand-in for Unity's Canvas, Renderer, TrailRenderer, Texture and RenderTexture: settings kept, nothing drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public sealed class TrailRenderer : Renderer
    {
        public bool emitting = true;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
