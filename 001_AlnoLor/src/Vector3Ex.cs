using UnityEngine;

public static class Vector3Ex
{
    /// <summary>
    /// The vector with y set to 0.
    /// </summary>
    public static Vector3 YZero(this Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }
}

public static class FloatArrayEx
{
    /// <summary>
    /// (a[0], a[1], a[2]); missing elements read as 0.
    /// </summary>
    public static Vector3 ToVector3(this float[] arr)
    {
        return new Vector3(arr.Length > 0 ? arr[0] : 0, arr.Length > 1 ? arr[1] : 0, arr.Length > 2 ? arr[2] : 0);
    }
}

public static class IntEx
{
    public static bool Contains(this int[] arr, int value)
    {
        return System.Array.IndexOf(arr, value) >= 0;
    }
}
