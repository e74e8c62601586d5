/*
 * Saves a screenshot on F2, named by the current tick count so names rarely collide.
 */
using UnityEngine;
namespace Game
{
    internal class ExtKeyListener : MonoBehaviour
    {
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F2))
            {
                ScreenCapture.CaptureScreenshot($"{System.DateTime.Now.Ticks}_screenshot.png");
            }
        }
    }
}
