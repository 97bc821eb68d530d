/*
 * Scales a card from its horizontal distance to x = 0 every frame and swaps its sprites to an
 * active look when it grows past 0.75.
 */
using UnityEngine;

public class CardSelectItem : MonoBehaviour
{
	public int id;
	public string cardName;
	public string cardDesc;
	public float cardPrice;
	public UISprite sprBGCard;
	public UISprite sprIconCard;

	float scaleDistance = 400;
	float scaleUp = 360;

	void Update ()
	{
		float oldScale = transform.localScale.x;

		// A worked case: x = 0 gives 400 - 0 = 400 and scale 1.0, while x = 0.5 gives 400 - 180 =
		// 220, which is clamped to 250 for scale 0.625. The scale therefore stays between 0.625
		// and 1.25.
		float f = Mathf.Abs (transform.position.x) * scaleUp;
		
		float df = scaleDistance - f;
		
		float NewScale = Mathf.Clamp (df, 250, 500);
		
		float newx = NewScale / scaleDistance;
		
		transform.localScale = Vector3.one * newx;
		// Sprites change only when the scale crosses 0.75 (about |x| < 0.278), not on every frame.
		if (newx > 0.75f && oldScale <= 0.75f) {
			ActiveCard (true);

		} else if (newx <= 0.75f && oldScale > 0.75f) {
			ActiveCard (false);
		}
	}

	public void ActiveCard (bool flag)
	{
		if (flag) {
			sprBGCard.spriteName = "O da chon";
			// Only ids 0 to 2 have icons here; any other id keeps its current icon.
			switch (id) {
			case 0:
				sprIconCard.spriteName = "Ball kick luc duoc chon";
				break;
			case 1:
				sprIconCard.spriteName = "ocsento";
				break;
			case 2:
				sprIconCard.spriteName = "Next level Icon";
                break;
            }
				
		} else {
			sprBGCard.spriteName = "Nut chua duoc chon";
			switch (id) {
			case 0:
				sprIconCard.spriteName = "Kick Ball bt";
				break;
			case 1:
				sprIconCard.spriteName = "ocsennho";
				break;
			case 2:
				sprIconCard.spriteName = "Next level luc chua chon";
                break;
            }
		}
	}
}
