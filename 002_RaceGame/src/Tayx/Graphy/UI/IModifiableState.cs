/*
 * Lets a caller set a module's GraphyManager.ModuleState, with a silentUpdate flag.
 */
using Tayx.Graphy;

namespace Tayx.Graphy.UI
{
    public interface IModifiableState
    {
        void SetState( GraphyManager.ModuleState newState, bool silentUpdate );
    }
}
