// Stand-in for Cinemachine 2.x: a virtual camera with its lens settings; it moves no camera.
namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : UnityEngine.Behaviour
    {
        public LensSettings m_Lens;
    }
}
