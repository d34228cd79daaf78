// Stand-in for the Unity engine's UnityEngine.UI namespace: the game only names it in a using.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}
