/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using AlnoLor;

namespace RaceGame
{
    class TestHelper : MonoBehaviour
    {
        
    }
}
