// Namespaces the callers import without using any of their types; a using of a namespace
// needs at least one type in it.
namespace serverlib.Content { internal static class NamespaceMarker { } }
