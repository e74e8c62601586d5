// Stand-in for Graphy's GraphyManager: only its two enums, which the vendored Graphy interfaces name.
namespace Tayx.Graphy
{
    public class GraphyManager
    {
        public enum ModuleState
        {
        }

        public enum ModulePosition
        {
        }
    }
}
