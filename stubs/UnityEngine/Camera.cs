// Stand-in for Unity's Camera: orthographic projection between world and screen from the camera's
// transform, orthographicSize and the screen size; Camera.main by the MainCamera tag.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Camera camera in liveCameras())
                {
                    if (camera.gameObject.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return liveCameras().ToArray(); }
        }

        private static List<Camera> liveCameras()
        {
            List<Camera> cameras = new List<Camera>();
            foreach (GameObject gameObject in new List<GameObject>(Engine.liveObjects))
            {
                if (gameObject == null || !gameObject.activeInHierarchy) continue;
                foreach (Camera camera in gameObject.GetComponents<Camera>())
                {
                    if (camera.enabled) cameras.Add(camera);
                }
            }
            return cameras;
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        public float GetScreenWidth() { return Screen.width; }
        public float GetScreenHeight() { return Screen.height; }

        /// <summary>
        /// The projection here is always orthographic, even when orthographic is false, whereas
        /// Unity then uses perspective; the same holds for ScreenToWorldPoint and ScreenPointToRay.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(
                r.x + (local.x / halfWidth + 1f) * 0.5f * r.width,
                r.y + (local.y / halfHeight + 1f) * 0.5f * r.height,
                local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            Vector3 local = new Vector3(
                ((position.x - r.x) / r.width * 2f - 1f) * halfWidth,
                ((position.y - r.y) / r.height * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            // Every ray here runs parallel to the view direction, whereas the rays of a
            // perspective Unity camera spread outward from the camera.
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
