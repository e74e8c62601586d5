// Stand-in for Unity's Shader, Material, Graphics and temporary RenderTextures (LTBloom): nothing is drawn.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public partial class RenderTexture
    {
        public RenderTextureFormat format { get; set; }

        /// <summary>
        /// Always a new texture, unlike Unity, which reuses released temporaries.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer) { format = format };
        }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always true, unlike Unity, which checks the GPU.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        public Material(Shader shader) { }

        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
        public void SetTexture(string name, Texture value) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }
}
