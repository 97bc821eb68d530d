/*
 * Serializable ball record holding prices, radius and speed, plus a per-ball count of watched
 * videos that persists in PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class BallData{
	public int id;
	public string name;
	public int priceCoin;
	public float priceInapp;
	public int priceVideo;
	public float radius;
	public float speed;

	/// <summary>
	/// The key is built from the id, so id 3 reads and writes "VideoBall3"; balls with equal ids
	/// share one count.
	/// </summary>
	string keyVideo {
		get{
			return "VideoBall" + this.id;
		}
	}

	public int VideoWatched{
		get{
			return PlayerPrefs.GetInt (this.keyVideo, 0);
		}
		set{
			PlayerPrefs.SetInt (this.keyVideo, value);
		}
	}

}
