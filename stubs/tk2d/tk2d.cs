// Stand-in for the 2D Toolkit asset (tk2dSprite, tk2dTextMesh, tk2dButton, tk2dCamera, tk2dUIScrollableArea): components that keep the state the game sets; nothing draws.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit() { }
}

public class tk2dButton : MonoBehaviour { }

public class tk2dCamera : MonoBehaviour { }

public class tk2dUIScrollableArea : MonoBehaviour
{
	// The content offset of the scroll list.
	public float ScrollY { get; set; }
}
