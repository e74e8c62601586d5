/*
 * Collects the GameObjects of finders whose nameKey equals keyValue exactly, in array order; no
 * match gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LTObjFinderEx
{
    public static List<GameObject> FindAllObj(this LTObjFinder[] objFinders, string keyValue)
    {
        List<GameObject> result = new List<GameObject>();
        foreach(var item in objFinders)
        {
            if(item.nameKey == keyValue)
            {
                result.Add(item.gameObject);
            }
        }
        return result;
    }
}
