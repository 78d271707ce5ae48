// CheckExpressionEventHandlerArgs imports this namespace; nothing in it is used.
namespace Norlanex.Suit.Core.Community
{
}
