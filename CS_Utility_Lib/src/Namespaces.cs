// Namespaces the callers import without using any of their types; a using of a namespace
// needs at least one type in it.
namespace CS_Utility_Lib.DatabaseBindings { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.Localization { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.Localization.Forms { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.Logging { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.Attributes.Database { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.Utilities { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.EnumManager { internal static class NamespaceMarker { } }
namespace CS_Utility_Lib.DBWrappers { internal static class NamespaceMarker { } }
