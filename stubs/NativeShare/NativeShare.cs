// Stand-in for the NativeShare plug-in, the device's share sheet: the shared text is printed.
using UnityEngine;

public class NativeShare
{
	public static readonly NativeShare Instance = new NativeShare ();

	public void ShareScreenshotWithText (string text)
	{
		Debug.Log ("NativeShare: screenshot shared with \"" + text + "\"");
	}
}
