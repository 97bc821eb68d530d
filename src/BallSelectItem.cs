/*
 * Fills one entry of the ball-selection list with its name, icon and state. SetItem is called
 * first and sets the data, the Game reference and the unlocked flag; ClickItem and Ting depend on
 * those values. A locked entry shows the lock overlay and the locked icon and ignores clicks. An
 * unlocked entry shows a label that marks whether it is the ball in use, and a click forwards the
 * ball id to Game.SelectBall.
 */
using UnityEngine;

public class BallSelectItem : MonoBehaviour
{
	#region PRIVATE VARIABLES

	[SerializeField]
	private UILabel lbUse;

	[SerializeField]
	private UILabel lbName;

	[SerializeField]
	private UISprite sprIcon;
    
	[SerializeField]
	private UISprite sprIconLock;
	[SerializeField]
	private UISprite sprBG;

	[SerializeField]
	private GameObject locker;

	#endregion

	#region PUBLIC VARIABLES

	[HideInInspector]
	public BallData data;
	private bool unlocked;
	private Game game;
	
	#endregion


	public void Ting (bool flag, bool playSound = true)
	{
		// The click sound plays only when the item becomes highlighted, not when the highlight is
		// removed.
		if (playSound && flag)
			game.PlayButtonClick ();
		sprBG.spriteName = flag ? "Bang nho luc chon" : "Bang nho luc binh thuong";
		sprBG.MakePixelPerfect ();
	}

	public void TempoUnlock ()
	{
		// This hides only the lock overlay; the unlocked flag stays false, so ClickItem still does
		// nothing.
		locker.SetActive (false);
	}

	public void SetItem (bool unlocked, bool usingBall, Game game, BallData data = null)
	{
		// Passing null keeps the data from an earlier call, so the first call must supply data or
		// the name lookup below throws.
		if (data != null)
			this.data = data;
		this.unlocked = unlocked;
		this.game = game;
		transform.localScale = Vector3.one;
		lbName.text = this.data.name;
		if (unlocked) {
			locker.SetActive (false);
			lbUse.gameObject.SetActive (true);
			if (usingBall) {
				sprBG.spriteName = "Bang nho luc chon";
				lbUse.text = "USING";
				lbUse.color = new Color32 (255, 222, 000, 255);
			} else {
				sprBG.spriteName = "Bang nho luc binh thuong";
				lbUse.text = "USE";
				lbUse.color = Color.white;
			}
		} else {
			locker.SetActive (true);
			lbUse.gameObject.SetActive (false);
			sprBG.spriteName = "Bang nho luc binh thuong";
		}
		sprBG.MakePixelPerfect ();
		// Each id from 0 to 11 sets an unlocked icon and a locked icon; any other id keeps the
		// sprite names already there. Id 0 uses the same sprite for both.
		switch (this.data.id) {
		case 0:
			sprIcon.spriteName = "Ball 1";
			sprIconLock.spriteName = "Ball 1";
			break;
		case 1:
			sprIcon.spriteName = "Ball 2";
			sprIconLock.spriteName = "Ball 2-1";
			break;
		case 2:
			sprIcon.spriteName = "Carrot";
			sprIconLock.spriteName = "Carrot-1";
			break;
		case 3:
			sprIcon.spriteName = "Ring";
			sprIconLock.spriteName = "Ring-1";
			break;
		case 4:
			sprIcon.spriteName = "Smile";
			sprIconLock.spriteName = "Smile-1";
			break;
		case 5:
			sprIcon.spriteName = "Basketball";
			sprIconLock.spriteName = "Basketball-1";
			break;
		case 6:
			sprIcon.spriteName = "Diamond";
			sprIconLock.spriteName = "Diamond-1";
			break;
		case 7:
			sprIcon.spriteName = "Star";
			sprIconLock.spriteName = "Star-1";
			break;
		case 8:
			sprIcon.spriteName = "Billard";
			sprIconLock.spriteName = "Billard-1";
			break;
		case 9:
			sprIcon.spriteName = "Balloon";
			sprIconLock.spriteName = "Balloon-1";
			break;
		case 10:
			sprIcon.spriteName = "WC";
			sprIconLock.spriteName = "WC-1";
			break;
		case 11:
			sprIcon.spriteName = "Heart";
			sprIconLock.spriteName = "Heart-1";
			break;
		}
		sprIcon.MakePixelPerfect ();
		sprIconLock.MakePixelPerfect ();
		// The 0.8 scale is applied after pixel-perfect sizing, so the icons come out at 80% of
		// their native size.
		sprIcon.transform.localScale = Vector3.one * 0.8f;
		sprIconLock.transform.localScale = Vector3.one * 0.8f;
		// Exactly one of the two icons is visible, picked by the unlocked state.
		sprIcon.enabled = unlocked;
		sprIconLock.enabled = !unlocked;
	}

	public void ClickItem ()
	{
		if (unlocked)
			game.SelectBall (data.id);
	}
}
