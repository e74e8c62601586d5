using AlnoLor.UI;
using UnityEngine;

public static class RectTransformEx
{
    /// <summary>
    /// Where target stands in parent, measured from parent's centre: the anchoredPosition of a centre-anchored child.
    /// </summary>
    public static Vector2 CalcVec2InCenter(this RectTransform target, RectTransform parent)
    {
        return (Vector2)parent.InverseTransformPoint(target.position) - parent.rect.center;
    }

    /// <summary>
    /// The same for a 3D world point seen through worldCam, brought into parent through the UI camera.
    /// </summary>
    public static Vector2 CalcVec2InCenter(this Vector3 worldPos, Camera worldCam, RectTransform parent)
    {
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, worldCam.WorldToScreenPoint(worldPos), UIRoot.instance.uiCamera, out local);
        return local - parent.rect.center;
    }
}

public static class AnimatorEx
{
    /// <summary>
    /// Seconds of the animator's clip of that name; 0 when there is none.
    /// </summary>
    public static float GetClipLength(Animator animator, string clipName)
    {
        if (animator == null || animator.runtimeAnimatorController == null)
            return 0;
        foreach (var clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == clipName)
                return clip.length;
        }
        return 0;
    }
}
