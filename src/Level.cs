/*
 * A level holds its paths and the order in which balls are launched onto them. pathids lists
 * indexes into paths, and CurrentPathOrderID is the position within pathids. Setting that position
 * redraws every path dimmed and highlights the current path with full alpha and its arrow. AddBall
 * puts a ball on the current path and advances the position until every entry is used.
 * CreatePreDefinedBall places extra balls at fixed node transforms, and the best time is kept in
 * PlayerPrefs per pack and level.
 */
using UnityEngine;
using System.Collections.Generic;
public class Level : MonoBehaviour {
    public int levelPack;
    public int levelID;
    [SerializeField]
    public List<Path> paths;
    [SerializeField]
    public List<int> pathids;

    int _currentPathOrderID = 0;

    public Transform[] preDefinedTransform;

    public float LevelBestTime{
        get{
            // For pack 1, level 4 the key is "LevelBestTime1:4"; -1 means no time is saved yet.
            var id = string.Concat("LevelBestTime", levelPack,":", levelID);
            return PlayerPrefs.GetFloat(id,-1);
        }
        set{
            var id = string.Concat("LevelBestTime", levelPack,":", levelID);
            PlayerPrefs.SetFloat(id, value);
        }
    }
    

	public int CurrentPathOrderID
	{
		get{
			return _currentPathOrderID;
		}
		set{
			foreach(Path path in paths){
				path.ShowArrow (false);
				// The colour comes from the speed multiplier: white at exactly 1, orange below 1,
				// cyan above 1. Alpha 100 dims every path before the current one is picked.
				if(path.pathSpeedMultiplier == 1){
					path.SetLineColor (new Color32(255,255,255,100));
				}else if(path.pathSpeedMultiplier < 1){
					path.SetLineColor ( new Color32(251,114,26, 100));
				}else{
					path.SetLineColor (new Color32(28, 227, 227, 100));
				}
			}
			_currentPathOrderID = value;
			// Once the position passes the last entry, no path is highlighted and every arrow
			// stays hidden.
			if(_currentPathOrderID < pathids.Count){
				
				paths [CurrentPathOrder].ShowArrow (true);
				paths [CurrentPathOrder].SetLineColor(Color.white);
				if(paths[CurrentPathOrder].pathSpeedMultiplier== 1){
					paths [CurrentPathOrder].SetLineColor (new Color32(255,255,255,255));
				}else if(paths[CurrentPathOrder].pathSpeedMultiplier < 1){
					paths [CurrentPathOrder].SetLineColor ( new Color32(251,114,26, 255));
				}else{
					paths [CurrentPathOrder].SetLineColor (new Color32(28, 227, 227, 255));
				}
			}
		}
	}

	int CurrentPathOrder {
		get{
			// Maps the launch position to a path index: with pathids {2, 0}, position 0 selects
			// paths[2]. It throws once the position reaches pathids.Count, so callers check
			// canAddMoreBall first.
			return pathids[CurrentPathOrderID];
		}
	}

	public bool canAddMoreBall{
		get {
			return CurrentPathOrderID < pathids.Count;
		}
	}

	public int PathIDSCount{
		get{
			return pathids.Count;
		}
	}

	void Start()
	{
		// Going through the setter makes the first path in launch order highlighted at start.
		CurrentPathOrderID = 0;
	}

	public void CreatePreDefinedBall(Game game)
	{
		foreach(Transform t in preDefinedTransform)
		{
			// Each predefined transform must be a node under a Path, because its parent supplies
			// the Path and its node index.
			Ball b = game.RequestPreBall();	
			Path p = t.transform.parent.GetComponent<Path>();
			p.AddBallToLine(b, t);
		}
	}

	public bool AddBall(Ball ball)
	{
		paths[CurrentPathOrder].AddBallToLine(ball);
		// With two entries in pathids, the first call moves to 1 and returns false; the second
		// moves to 2 and returns true, meaning no more balls can be added.
		CurrentPathOrderID ++;
		if(CurrentPathOrderID >= pathids.Count){
			return true;
		}
		return false;
	}

}
