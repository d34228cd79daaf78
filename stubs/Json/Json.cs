// Stand-in for the JSON helper libraries the game imports (P31RestKit.MiniJSON, SimpleJSON): the namespaces only; nothing in them is used.
namespace P31RestKit.MiniJSON
{
	class Placeholder { }
}

namespace SimpleJSON
{
	class Placeholder { }
}
