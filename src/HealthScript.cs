/*
 * Draws a health bar in screen space at the object's position on each GUI pass: a background
 * texture and a bar whose width is width times the stored health. It draws nothing once the game
 * is over, while time is frozen, or when renderObject is not visible to any camera.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour {
	
	public Vector2 positionOffset;
	
	public  Texture2D bgTexture;
	public  Texture2D barTexture;

	private float health;
	
	public  GameObject renderObject;
	
    public  float width = 28.0f;
    public  float height = 4.0f;

	// Use this for initialization
	void Start () {
	
		
	}
	
    void OnGUI() {
		
        if (Constants.isGameOver) {
            return;
        }

        if (Time.timeScale == 0f) {
            return;
        }

		Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
		
		// GUI coordinates run down from the top while screen points run up, so y is flipped.
		pos.y = Screen.height - pos.y;

		if (renderObject.renderer.isVisible)
		{
			GUI.DrawTexture(new Rect(pos.x + positionOffset.x,pos.y + positionOffset.y , width, height + 4),bgTexture, ScaleMode.ScaleAndCrop, true, 0f);
			GUI.DrawTexture(new Rect(pos.x + positionOffset.x, pos.y + positionOffset.y + 2 , width* health, height),barTexture, ScaleMode.ScaleAndCrop, true, 0f);
		}

    }
	
	public void setHealth(float pHealth) {
		// Only negative values are clamped, to 0; health acts as a fraction, so 0.5 draws a bar 14
		// pixels wide at the default width of 28.
		health = pHealth <= 0 ? 0 : pHealth ;
	}
}
