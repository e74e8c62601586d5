// Stand-in for Unity's Handheld: a vibration is written to the log.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[Handheld] Vibrate");
        }
    }
}
