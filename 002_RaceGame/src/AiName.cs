/*
 * Plain data record pairing an id with a name string.
 */
using UnityEngine;

namespace RaceGame
{
    public class AiName
    {
        public int id;

        public string name_str;
    }
}
