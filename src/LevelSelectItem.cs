/*
 * Drives one level-select button. SetItem shows the lock, background, label and map icon from the
 * unlocked flag and the game's best level. It stores the Game so that ClickItem can play the click
 * sound and start the level.
 */
using UnityEngine;

public class LevelSelectItem : MonoBehaviour {
	[SerializeField]
	UILabel lbLevel;
	[SerializeField]
	UILabel lbPassed;
	[SerializeField]
	UISprite sprBG;
	[SerializeField]
	UISprite iconMap;

	public int levelID;
	bool unlocked;
	public GameObject locker;

	Game game;
	public void SetItem(bool unlocked, Game game, int levelPack,UIAtlas atlas,int levelID)
	{
		this.levelID = levelID;
		this.unlocked = unlocked;
		this.game = game;
		this.locker.SetActive (!unlocked);
		this.iconMap.gameObject.SetActive (unlocked);
		if(unlocked)
		{
			// Only the best reached level of the chapter shows as current. Every other unlocked
			// level shows PASSED.
			if(this.levelID == game.PlayingBestLevel)
			{
				sprBG.spriteName = "Bang chon level";
				lbPassed.text = string.Empty;
			}else{
				sprBG.spriteName = "Bang chon level luc da qua man";
				lbPassed.text = "PASSED";
			}
		}else{
			lbPassed.text = string.Empty;
			sprBG.spriteName ="Bang chon level LOCK";
		}
		// Labels are one-based: levelID 0 shows "1".
		lbLevel.text = "" + (this.levelID+1);
		transform.localScale = Vector3.one;

		string file = string.Empty;
		// Only packs 0 and 1 have an icon prefix; any other pack leaves it empty, so the sprite
		// name is just the number.
		if (levelPack == 0) {
			file = "level";
		} else if(levelPack == 1){
			file = "advance";
		}
		this.iconMap.atlas = atlas;
		// Pack 1, levelID 2 gives sprite "advance3".
		this.iconMap.spriteName = file + (this.levelID+1).ToString();
		this.iconMap.MakePixelPerfect ();
		// Applied after MakePixelPerfect, so the icon ends at three quarters of its native size.
		this.iconMap.transform.localScale = Vector3.one * 0.75f;
	}


	public void ClickItem()
	{
		// The click sound plays even for locked items; only unlocked ones start a game.
		game.PlayButtonClick ();
		if (unlocked) {
			// The chapter comes from game.playingChapter, not from the levelPack passed to
			// SetItem.
			game.InitGame (levelID, game.playingChapter);
		}
	}

}
