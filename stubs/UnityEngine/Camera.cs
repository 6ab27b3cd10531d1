// Stand-in for UnityEngine's Camera: Camera.main (by the "MainCamera" tag) and the perspective/orthographic projection
// between world, viewport and screen points, using the transform and Screen.width/height.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        /// <summary>Normalised viewport rectangle on the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// Nothing renders here, so this changes only through SetupCurrent; Unity also sets it
        /// while a camera is rendering.
        /// </summary>
        public static Camera current { get; private set; }
        public static void SetupCurrent(Camera cur) => current = cur;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                    if (cam != null && cam.enabled && cam.gameObject.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new System.Collections.Generic.List<Camera>();
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                    if (cam != null && cam.enabled) list.Add(cam);
                return list.ToArray();
            }
        }

        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set
            {
                float w = Math.Max(1, Screen.width), h = Math.Max(1, Screen.height);
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        /// <summary>
        /// Read-only and always derived from pixelRect, with a zero height giving 1; Unity's aspect
        /// can also be set until ResetAspect is called.
        /// </summary>
        public float aspect
        {
            get
            {
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
        }

        // Half extents of the view at distance 1 (perspective) or of the whole view (orthographic).
        Vector2 HalfView
        {
            get
            {
                float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(halfH * aspect, halfH);
            }
        }

        /// <summary>Viewport point: x,y in 0..1 across the camera rect, z = distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView;
            float div = orthographic ? 1f : (local.z != 0f ? local.z : 1e-6f);
            return new Vector3(0.5f + local.x / div / (2f * half.x), 0.5f + local.y / div / (2f * half.y), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView;
            float sx = (position.x - 0.5f) * 2f * half.x, sy = (position.y - 0.5f) * 2f * half.y;
            Vector3 local = orthographic ? new Vector3(sx, sy, position.z) : new Vector3(sx * position.z, sy * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        /// <summary>Ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
