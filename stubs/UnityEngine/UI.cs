/*
 * Unity engine stand-in: the namespaces UnityEngine.UI and UnityEngine.EventSystems, which the
 * game names in using lines but takes no type from.
 */
namespace UnityEngine.UI { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
