// Stand-in for the native plugins (remarketing and ad tracking reports, the store's review
// dialog): nothing leaves the machine; each call is recorded in Calls for the host to show.
using System.Collections.Generic;

public static class VLRemarketingPlugin
{
	public static List<string> Calls = new List<string>();
	public static void ReportReadPrologue() { Calls.Add("ReportReadPrologue"); }
	public static void ReportReadFree() { Calls.Add("ReportReadFree"); }
}

public static class VLAdjustPlugin
{
	public static List<string> Calls = new List<string>();
	public static void TrackEventPrologueEnd(string gstoryTypeId) { Calls.Add("TrackEventPrologueEnd " + gstoryTypeId); }
	public static void TrackEventTutorialEnd(string gstoryTypeId) { Calls.Add("TrackEventTutorialEnd " + gstoryTypeId); }
}

public static class VLDialog
{
	public static class StoreReview
	{
		public static List<string> Calls = new List<string>();
		public static void Show(string gameObjectName, string callbackMethod) { Calls.Add(gameObjectName + "." + callbackMethod); }
	}
}
