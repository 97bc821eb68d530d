/*
 * Serializable record pairing a chapter's numeric id with its display name.
 */
using UnityEngine;

[System.Serializable]
public class ChapterData {
	public int id;
	public string chapterName;
}
