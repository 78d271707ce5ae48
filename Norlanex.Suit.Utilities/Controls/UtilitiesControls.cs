// UCConsolePlatform.cs imports this namespace; none of its types are used by the program.
namespace Norlanex.Suit.Utilities.Controls
{
}
