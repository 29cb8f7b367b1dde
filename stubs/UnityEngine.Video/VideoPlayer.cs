// Stand-in for the Unity engine (UnityEngine.Video): keeps the clip; no video is shown.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
    }
}
