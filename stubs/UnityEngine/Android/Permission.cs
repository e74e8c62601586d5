// Stand-in for Unity's Android runtime permissions: the user grants every permission asked for.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public struct Permission
    {
        static readonly HashSet<string> _granted = new HashSet<string>();

        static Permission()
        {
            StandInLoop.onReset += _granted.Clear;
        }

        public static bool HasUserAuthorizedPermission(string permission)
        {
            return _granted.Contains(permission);
        }

        /// <summary>
        /// Granted at once, unlike Unity, which shows a dialog and leaves the answer to the user
        /// later.
        /// </summary>
        public static void RequestUserPermission(string permission)
        {
            Debug.Log("[Android] permission granted: " + permission);
            _granted.Add(permission);
        }
    }
}
