/*
 * Holds a single settings flag, enableEncrypt, off by default.
 */
using UnityEngine;

namespace AlnoLor
{
    public class LTResSet
    {
        public bool enableEncrypt = false;
    }
}
