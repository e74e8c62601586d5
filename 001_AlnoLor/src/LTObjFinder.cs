using UnityEngine;

/// <summary>
/// Name tag that LTObjFinderEx.FindAllObj matches against.
/// </summary>
public class LTObjFinder : MonoBehaviour
{
    public string nameKey;
}
