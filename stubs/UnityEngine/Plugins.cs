// Stand-in for the native plugins (remarketing and ad tracking reports, the store's review
// dialog): no device and no outside service here, so each call does nothing; the review dialog
// only counts how often it was asked for.
public static class VLRemarketingPlugin
{
	public static void ReportReadPrologue() { }
	public static void ReportReadFree() { }
}

public static class VLAdjustPlugin
{
	public static void TrackEventPrologueEnd(string gstoryTypeId) { }
	public static void TrackEventTutorialEnd(string gstoryTypeId) { }
}

public static class VLDialog
{
	public static class StoreReview
	{
		public static int ShowCount { get; private set; }
		public static void Show(string gameObjectName, string callbackMethod) { ShowCount++; }
	}
}
