// Stand-in for the parts of the Unity engine the game names but barely uses: video clips, and the
// namespaces some files open (UnityEngine.Video, .SceneManagement, .Networking, .PlayerLoop,
// .Animations). Members the game calls only.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }
}

namespace UnityEngine.SceneManagement { internal static class Scenes { } }
namespace UnityEngine.Networking { internal static class Requests { } }
namespace UnityEngine.PlayerLoop { internal static class Loop { } }
namespace UnityEngine.Animations { internal static class Animation { } }
