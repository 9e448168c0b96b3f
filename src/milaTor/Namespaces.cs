/*
 * Namespaces of the maker's libraries that files import without using anything from them here.
 */
namespace milaTor.Sound
{
}

namespace milaTor.Widget.Dialogs
{
}

namespace milaTor.Widget.Addition
{
}
