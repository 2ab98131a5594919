// Part of the stand-in for the game's engine (see README.md): namespaces the game imports but
// takes no type from; one class in each lets the using directives resolve.
namespace Engine.Assets { internal static class CNamespace { } }
namespace Engine.Events { internal static class CNamespace { } }
namespace Engine.Transform { internal static class CNamespace { } }
namespace Engine.Reflection { internal static class CNamespace { } }
namespace Engine.Rendering.Cameras { internal static class CNamespace { } }
namespace Engine.Rendering.Sprites { internal static class CNamespace { } }
namespace Engine.Profile { internal static class CNamespace { } }
namespace Engine.Vertices { internal static class CNamespace { } }
namespace Engine.World { internal static class CNamespace { } }
namespace Engine.Models { internal static class CNamespace { } }
namespace Engine.Graphics.Scenes { internal static class CNamespace { } }

namespace Engine.Physics.API
{
    public static class Simulator
    {
        /// <summary>
        /// The stand-in simulates no physics, so there is nothing to reset.
        /// </summary>
        public static void Reset()
        {
        }
    }
}
