// Stand-in for the Nice Vibrations package (MoreMountains.NiceVibrations): the device's haptics are not
// here, so a haptic is logged, and nothing happens when the caller's enabled flag is false.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        MediumImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type, bool enabled, bool threaded = false)
        {
            if (enabled) Debug.Log("Haptic: " + type);
        }
    }
}
