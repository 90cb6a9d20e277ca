// Stand-in for libraries src only names in `using` lines (HOTween, ProductCode, Reign's OpenUDID plugin, ootii helpers):
// a namespace only exists for another assembly if it holds a type, so each gets an empty internal placeholder.
namespace Holoville.HOTween.Core { internal static class ImportedNamespacePlaceholder { } }
namespace Holoville.HOTween.Plugins.Core { internal static class ImportedNamespacePlaceholder { } }
namespace ProductCode { internal static class ImportedNamespacePlaceholder { } }
namespace ReignsPluginOpenudid { internal static class ImportedNamespacePlaceholder { } }
namespace com.ootii.Helpers { internal static class ImportedNamespacePlaceholder { } }
