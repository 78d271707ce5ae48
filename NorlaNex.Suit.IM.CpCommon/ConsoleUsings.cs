// Namespaces the home-console files import (UCConsoleMiddlePanel) that hold no type they use.
// Declared empty so that those using lines resolve.
namespace NorlaNex.Suit.BaseForm
{
}

namespace NorlaNex.Suit.Core.Utility
{
}
