// Stand-in for outside namespaces that the game's files import and use nothing from: each is declared so the using compiles.

namespace TelvaVik
{
    internal static class NamespaceMarker
    {
    }
}

namespace SwiftCSharp
{
    internal static class NamespaceMarker
    {
    }
}

namespace ptncnf
{
    internal static class NamespaceMarker
    {
    }
}

namespace GameEarnSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace PromotSystemLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Prime31
{
    internal static class NamespaceMarker
    {
    }
}

namespace PathologicalGames
{
    internal static class NamespaceMarker
    {
    }
}

namespace FluffyUnderware.Curvy.Controllers
{
    internal static class NamespaceMarker
    {
    }
}
