/*
 * Holds horizontal input values: an x delta and a target x offset.
 */
using AlnoLor;
using UnityEngine;

namespace RaceGame
{
    class InputInfo
    {
        public float xDelta;
        public float targetXOffset;
    }
}
