// Namespaces the screens import without using a type from them (UCConsoleMiddlePanel.cs imports both).
namespace Norlanex.Suit.Controls.ExtEntity
{
}

namespace Norlanex.Suit.Controls.Protocol
{
}
