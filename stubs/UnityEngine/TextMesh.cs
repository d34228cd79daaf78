// Stand-in for the Unity engine's TextMesh: keeps the text it would show.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}
}
