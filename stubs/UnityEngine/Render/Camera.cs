// Stand-in for Unity's Camera (UnityEngine): view settings and real perspective/orthographic projection on Screen.width/height; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        /// <summary>Normalized viewport rectangle on the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        [Obsolete("Use farClipPlane")]
        public float far { get { return farClipPlane; } set { farClipPlane = value; } }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        /// <summary>Width / height of the camera's pixel rectangle.</summary>
        public float aspect
        {
            // Unity also lets aspect be set to a fixed ratio until ResetAspect is called. This
            // stub always derives it from pixelRect: the full rect on a 1920x1080 screen gives
            // 1920/1080 ≈ 1.78, and a zero pixel height gives 1.
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        // Camera space: x right, y up, z forward (distance in front of the camera), as the z of screen points.
        private Vector3 ToCameraSpace(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private Vector3 FromCameraSpace(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        // Half extents of the view at distance z (at any distance when orthographic).
        private Vector2 HalfExtents(float z)
        {
            if (orthographic)
            {
                return new Vector2(orthographicSize * aspect, orthographicSize);
            }
            float halfHeight = z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        private Vector3 CameraToViewport(Vector3 local)
        {
            float z = local.z;
            if (!orthographic && Math.Abs(z) < 1e-7f)
            {
                z = z < 0f ? -1e-7f : 1e-7f;
            }
            Vector2 half = HalfExtents(z);
            return new Vector3((local.x / half.x + 1f) * 0.5f, (local.y / half.y + 1f) * 0.5f, local.z);
        }

        private Vector3 ViewportToCamera(Vector3 viewport)
        {
            Vector2 half = HalfExtents(viewport.z);
            return new Vector3((viewport.x * 2f - 1f) * half.x, (viewport.y * 2f - 1f) * half.y, viewport.z);
        }

        private Vector3 ViewportToScreen(Vector3 viewport)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + viewport.x * r.width, r.y + viewport.y * r.height, viewport.z);
        }

        private Vector3 ScreenToViewport(Vector3 screen)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (screen.x - r.x) / r.width : 0f, r.height != 0f ? (screen.y - r.y) / r.height : 0f, screen.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return CameraToViewport(ToCameraSpace(position));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return FromCameraSpace(ViewportToCamera(position));
        }

        /// <summary>Pixel coordinates (origin bottom left); z is the distance in front of the camera in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreen(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 onNear = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(onNear, transform.forward);
            }
            return new Ray(onNear, (onNear - transform.position).normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewport(position));
        }
    }
}
