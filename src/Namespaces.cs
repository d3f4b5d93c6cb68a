// Namespaces that the game's files import and that hold nothing of their own; each needs a type to exist.
namespace MyAssets2 { internal static class NamespaceMarker { } }
namespace GALREVIKSharedResources { internal static class NamespaceMarker { } }
namespace ServerCommunicationInterface { internal static class NamespaceMarker { } }
namespace Engine.Serialization { internal static class NamespaceMarker { } }
namespace GameEnums { internal static class NamespaceMarker { } }
