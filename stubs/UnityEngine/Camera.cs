// Stand-in for UnityEngine.Camera (basics): Camera.main, orthographic size, aspect, and screen/world point mapping that keeps x and y unchanged (nothing is drawn).
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        float m_aspect = -1f;

        /// <summary>The first enabled camera on an active object tagged MainCamera, else the first such camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindOfType(typeof(Camera), false))
                {
                    var cam = (Camera)o;
                    if (!cam.enabled) continue;
                    if (cam.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : Screen.width / (float)Screen.height; }
            set { m_aspect = value; }
        }
        public void ResetAspect() { m_aspect = -1f; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }
}
