/*
 * Makes a new list with src's items in order; a null src throws.
 */
using System.Collections.Generic;

namespace AlnoLor
{
    public static class LTUtils
    {
        /// <summary>
        /// A shallow copy.
        /// </summary>
        public static List<T> CloneList<T>(List<T> src)
        {
            return new List<T>(src);
        }
    }
}
