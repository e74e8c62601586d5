/*
 * Stores only a reference to the PlayerController that owns it.
 */
namespace RaceGame
{
    /// <summary>
    /// Buff管理
    /// </summary>
    internal class BuffHandle
    {
        public PlayerController _parent;

        public BuffHandle(PlayerController owner)
        {
            _parent = owner;
        }
    }
}
