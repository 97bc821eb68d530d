/*
 * Offers one reward per calendar day in a fixed cycle. Start reads the saved
 * "day:month:year:index" string from PlayerPrefs. If today is later than that date, it opens the
 * panel at the next index, wrapping to 0 once it passes the number of items. CollectPrize saves
 * today's date with that index, gives the reward, animates the collected mark, and hides the panel
 * after one second.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {
	public static string CurrentDailyBonus {
		get{ 
			// The default value's index is -1, so the first bonus a player sees is index 0.
			return PlayerPrefs.GetString ("DailyBonus", "18:12:1995:-1");
		}set{
			PlayerPrefs.SetString ("DailyBonus",value);
		}
	}

	public Transform[] dailyItems;
	public GameObject dailyPanel;
	private int dayDaily;
	public Game game;

	public GameObject outmenuGame,dialogDaily,collectButton;

	// Use this for initialization
	void Start () {
		// Only the date part is built, so the bonus appears once per calendar day, not once every
		// 24 hours.
		System.DateTime now = new System.DateTime (System.DateTime.Now.Year,System.DateTime.Now.Month, System.DateTime.Now.Day);
		System.DateTime prevDaily = new System.DateTime (int.Parse(CurrentDailyBonus.Split(':')[2]),int.Parse(CurrentDailyBonus.Split(':')[1]), int.Parse(CurrentDailyBonus.Split(':')[0]));
		if (now > prevDaily) {
			int day = int.Parse(CurrentDailyBonus.Split(':')[3]) + 1;
			if(day >= dailyItems.Length)
				day = 0;
			ShowDaily (day);
		}
	}
	
	private void ShowDaily (int day)
	{
		outmenuGame.SetActive(false);
		dayDaily = day;
		dailyPanel.SetActive (true);
		collectButton.SetActive (true);
		dialogDaily.GetComponent<TweenScale>().ResetToBeginning();
		dialogDaily.GetComponent<TweenScale>().PlayForward();
		dialogDaily.GetComponent<TweenAlpha>().ResetToBeginning();
		dialogDaily.GetComponent<TweenAlpha>().PlayForward();
		
		for(int i = 0; i < dailyItems.Length; i++){
			// Each item must have child 1 as the collected mark and child 2 as a label; items
			// before today get the mark.
			if(i < day ){
				dailyItems[i].GetChild(1).gameObject.SetActive(true);
			}
			else if(i == day ){
				dailyItems[i].GetChild(2).GetComponent<UILabel>().text = "TODAY";
				dailyItems[i].GetChild(2).GetComponent<UILabel>().color = Color.green;
			}
		}
	}
	
	void CollectPrize ()
	{
		game.PlayButtonClick();
		// The date is written in the same day:month:year order that Start reads back by split
		// position.
		CurrentDailyBonus = string.Format("{0}:{1}:{2}:{3}",System.DateTime.Now.Day,System.DateTime.Now.Month, System.DateTime.Now.Year,dayDaily);
		// Indexes 0 to 6 give coins or item counts; any other index gives nothing.
		switch (dayDaily) {
		case 0:
			game.Coin += 100;
			break;
		case 1:
			game.Coin += 200;
			break;
		case 2:
			game.SkipBallCount += 2;
			break;
		case 3:
			game.Coin += 300;
			break;
		case 4:
			game.SlowCount += 2;
			break;
		case 5:
			game.Coin += 200;
			break;
		case 6:
			game.PassLevelCount += 2;
			break;
		}
		dailyItems [dayDaily].GetChild (1).gameObject.SetActive (true);
		dailyItems [dayDaily].GetChild (1).GetComponent <TweenAlpha> ().ResetToBeginning ();
		dailyItems [dayDaily].GetChild (1).GetComponent <TweenAlpha> ().PlayForward ();
		dailyItems [dayDaily].GetChild (1).GetComponent <TweenScale> ().animationCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		dailyItems [dayDaily].GetChild (1).GetComponent <TweenScale> ().ResetToBeginning ();
		dailyItems [dayDaily].GetChild (1).GetComponent <TweenScale> ().PlayForward ();
		collectButton.SetActive (false);
		// Called by name after one second so the collect animation can play first.
		Invoke ("HideDailyPanel", 1);
	}
	
	void HideDailyPanel ()
	{
		dailyPanel.SetActive (false);
		outmenuGame.SetActive(true);
	}
}
