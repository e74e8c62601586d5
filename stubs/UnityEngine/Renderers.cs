// Stand-in for Unity's Renderer, TrailRenderer and StaticBatchingUtility (presentation: nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] bool _emitting = true;
        public bool emitting { get { return _emitting; } set { _emitting = value; } }
    }

    public static class StaticBatchingUtility
    {
        // Batching only merges meshes for drawing.
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
