// Stand-in for Digital Ruby's Thunder and Lightning (weather effects): only its namespace is named by the scripts.
// A namespace without a type is not written into the assembly, so it holds one internal marker.
namespace DigitalRuby.ThunderAndLightning
{
    internal static class NamespaceMarker { }
}
