// Stand-in for the Unity engine (UnityEngine): Camera, a real projection from its transform onto the fixed Screen.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        float? m_Aspect;
        // Width over height of the screen, unless set.
        public float aspect
        {
            get => m_Aspect ?? (float)Screen.width / Screen.height;
            set => m_Aspect = value;
        }

        // The first enabled camera, in an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        // Half the view's height and width at the given distance in front of the camera.
        void HalfExtents(float distance, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            halfW = halfH * aspect;
        }

        // The camera's own frame ignores its scale, as Unity's view matrix does. z is the distance along forward.
        Vector3 ToCamera(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;

        // Screen pixels (0,0 bottom-left); z is the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = ToCamera(position);
            HalfExtents(local.z, out float halfW, out float halfH);
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            HalfExtents(position.z, out float halfW, out float halfH);
            return ToWorld(new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z));
        }

        // From the near plane through the screen point (along forward for an orthographic camera).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
