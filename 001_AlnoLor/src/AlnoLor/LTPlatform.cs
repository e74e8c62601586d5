/*
 * Gives one shared IPlatform through the instace property: the first read builds an
 * LTAndroidPlatform and stores it in a static field, and every later read returns that same
 * object.
 */
using UnityEngine;

namespace AlnoLor
{
    public static class LTPlatform
    {
        private static IPlatform _instace = null;

        public static IPlatform instace
        {
            get
            {
                if (_instace == null)
                {
                    _instace = new LTAndroidPlatform();
                    if (_instace == null)
                    {
                        LTDebug.LogError("未处理的平台类型:{0}", Application.platform);
                        return null;
                    }
                }

                return _instace;
            }
        }
    }
}
