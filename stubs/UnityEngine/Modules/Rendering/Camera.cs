// Stand-in for Unity's UnityEngine.Camera: view settings kept as state and projection math from its transform; renders nothing.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        Nothing = 4,
    }

    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
    }

    public enum RenderingPath
    {
        Forward = 1,
        DeferredLighting = 2,
        DeferredShading = 3,
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.Forward;
        public bool hdr { get; set; }
        public bool layerCullSpherical { get; set; }

        // The aspect ratio always follows the output size (screen or target texture), so there is
        // no override to reset.
        public void ResetAspect()
        {
        }

        // Ray from the near plane through a pixel (origin at the bottom-left, as in Unity).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = ViewDirection(position.x / PixelWidth(), position.y / PixelHeight());
            Vector3 origin = transform.position + transform.rotation * (local * nearClipPlane);
            return new Ray(origin, transform.rotation * local);
        }

        // x and y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = ViewDirection(position.x, position.y) * position.z;
            return transform.position + transform.rotation * local;
        }

        // Camera-space direction (z = 1) through a viewport point of the perspective frustum.
        private Vector3 ViewDirection(float viewportX, float viewportY)
        {
            float tanHalf = (float)System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180.0);
            float aspect = PixelWidth() / PixelHeight();
            return new Vector3((viewportX * 2f - 1f) * tanHalf * aspect, (viewportY * 2f - 1f) * tanHalf, 1f);
        }

        private float PixelWidth()
        {
            return targetTexture != null ? targetTexture.width : Screen.width;
        }

        private float PixelHeight()
        {
            return targetTexture != null ? targetTexture.height : Screen.height;
        }
    }
}
