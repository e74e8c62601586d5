// Stand-in for Unity's Camera and RectTransformUtility: a perspective projection onto the screen (no rendering).
using System;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0 }

    public sealed class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;
        public RenderTexture targetTexture;

        // Pixels per unit of (camera-space x or y) / depth: half the screen height over tan(fov / 2).
        float _Scale() { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360); }

        /// <summary>Screen pixels of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float s = _Scale() / v.z;
            return new Vector3(Screen.width / 2f + v.x * s, Screen.height / 2f + v.y * s, v.z);
        }

        /// <summary>The world point at screen pixels (x, y) and depth z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float s = position.z / _Scale();
            var v = new Vector3((position.x - Screen.width / 2f) * s, (position.y - Screen.height / 2f) * s, position.z);
            return transform.position + transform.rotation * v;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Where the ray through a screen point meets the rectangle's plane, in its local space. With no camera
        /// (an overlay canvas) screen pixels are world units.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, -100f), dir = Vector3.forward;
            if (cam != null)
            {
                origin = cam.transform.position;
                dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
            }
            var normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(dir, normal);
            if (Math.Abs(along) < 1e-6f)
                return false;
            float d = Vector3.Dot(rect.position - origin, normal) / along;
            if (d < 0)
                return false;
            localPoint = rect.InverseTransformPoint(origin + dir * d);
            return true;
        }
    }
}
