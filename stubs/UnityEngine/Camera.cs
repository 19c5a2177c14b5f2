// Stand-in for Unity's Camera: one screen pixel is one world unit (origin bottom left); Render() draws nothing but
// remembers the colour it cleared to, which Texture2D.ReadPixels reads back.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        internal static Color s_RenderedColor = Color.black;

        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

        // The first enabled camera on an active object tagged "MainCamera" or named "Main Camera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Runtime.Objects())
                {
                    if (!go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.tag == "MainCamera" || go.name == "Main Camera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z + position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x, position.y, position.z - transform.position.z); }

        public void Render()
        {
            if (m_ClearFlags == CameraClearFlags.SolidColor) s_RenderedColor = m_BackgroundColor;
        }
    }
}
