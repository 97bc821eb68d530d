/// <summary>
/// Ad settings shared by ShowAdmob.
/// </summary>
public static class GlobalVariable {
	// The banner's ad unit id, a placeholder like the other keys.
	public static string banneradmob = "YOUR_ADMOB_BANNER_ID";
	// Seconds that must pass between two interstitials.
	public static float timerad = 30;
}
