// Stand-in for the Unity engine (URP: UnityEngine.Rendering, UnityEngine.Rendering.Universal.Light2D): a light with only its enabled flag.
namespace UnityEngine.Rendering { }

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour { }
}
