/*
 * Empty component; having it on an object is all it supplies.
 */
using UnityEngine;

namespace AlnoLor.UI
{
    public class LTSubUI : MonoBehaviour
    {
        
    }
}
