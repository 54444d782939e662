// Stand-in for UnityEngine's Camera: holds its settings and draws nothing; Render fills the target
// texture with the background colour. Projection maths for the screen/viewport/world conversions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in cameras)
                    if (c.Live && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        // Unity 4 name of main.
        public static Camera mainCamera
        {
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> live = new List<Camera>();
                foreach (Camera c in cameras)
                    if (c.Live)
                        live.Add(c);
                return live.ToArray();
            }
        }

        /// <summary>
        /// Unity scales these by the camera's viewport rect, but the stub has no rect, so they are
        /// always the full size of the target texture or screen.
        /// </summary>
        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>
        /// Unity's aspect can also be set to override the ratio, but here it is computed only,
        /// giving 1 when the height is zero.
        /// </summary>
        public float aspect
        {
            get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
        }

        public void Render()
        {
            // With no target texture nothing happens, whereas Unity would render to the screen.
            if (targetTexture != null)
                targetTexture.Fill(backgroundColor);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeight(local.z), halfW = halfH * aspect;
            return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(position.z), halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
                return new Ray(near, transform.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        // Half the view height at a distance in front of the camera.
        float HalfHeight(float distance)
        {
            if (orthographic)
                return orthographicSize;
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return Math.Abs(h) < 1E-6f ? 1E-6f : h;
        }

        bool Live
        {
            get { return !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal override void OnAddedToGameObject()
        {
            cameras.Add(this);
        }

        internal override void OnDestroyedInternal()
        {
            cameras.Remove(this);
        }
    }
}
