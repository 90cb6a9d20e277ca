// Stand-ins for namespaces src only imports: UnityEditor (inside #if UNITY_EDITOR), UnityEngine.SocialPlatforms,
// UnityEngine.SceneManagement and UnityEngine.Analytics. A namespace exists in an assembly only through a type, so each
// holds an empty internal marker (UnityEngine.Analytics has no AnalyticsEvent: the game's own global class is used).
namespace UnityEditor { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Analytics { internal static class NamespaceMarker { } }
