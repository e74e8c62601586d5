// Stand-in for Nice Vibrations (MoreMountains): the vibrations asked for are written to the log.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        LightImpact = 4,
    }

    public static class MMVibrationManager
    {
        public static bool Android()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        public static bool HapticsSupported()
        {
            return Android();
        }

        public static void Haptic(HapticTypes type)
        {
            Debug.Log("[NiceVibrations] haptic " + type);
        }

        public static void AndroidVibrate(long milliseconds)
        {
            Debug.Log("[NiceVibrations] vibrate " + milliseconds + " ms");
        }

        // The iOS calls do nothing off iOS, as in the plug-in.
        public static void iOSInitializeHaptics()
        {
        }

        public static void iOSTriggerHaptics(HapticTypes type)
        {
        }
    }
}
