/*
 * Shows one chapter's name and best progress, and opens that chapter's level list when clicked,
 * unless the chapter has no levels.
 */
using UnityEngine;

public class ChapterSelectItem : MonoBehaviour
{
	public int chapterID;

	public UILabel lbName;
	public UILabel lbprogress;
	private Game game;
	private bool comingsoon;

	public void SetItem (int chapterID, string chapterName, int currentBestLevel, int levelCount, Game game)
    {
		this.game = game;
		this.chapterID = chapterID;
        // The leading tag is NGUI markup that makes the name bold.
        lbName.text = "[b]" + chapterName;
        // A level count of zero marks the chapter as coming soon: the label says so and a click
        // only plays the sound.
        comingsoon = levelCount == 0;
        if (levelCount != 0)
        {
            lbprogress.text = string.Format("{0}/{1}", currentBestLevel, levelCount);
        }
        else
        {
            lbprogress.text = "Coming soon";
        }
	}

	public void ClickItem ()
	{
		game.PlayButtonClick ();
		if(!comingsoon)
			game.ShowLevelList (chapterID);
	}
}
