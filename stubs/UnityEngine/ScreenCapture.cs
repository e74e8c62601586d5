// Stand-in for Unity's ScreenCapture: nothing is drawn, so the screenshot is a blank 1x1 PNG.
using System;
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        const string _blankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=";

        /// <summary>Writes the image to filename; a relative name goes under persistentDataPath, as on Android.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String(_blankPng));
        }
    }
}
