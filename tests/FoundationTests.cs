/*
 * Checks how GameConfig parses, merges and writes JSON, and checks the site and directory lookups.
 * GameConfig.Factory from a JSON string fills an instance. The dictionary overload also sets the
 * static report flags, which persist between calls, so their order matters.
 */
using System.Collections.Generic;
using Melvemex;
using UnityEngine;
using Util;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void FactoryReadsReplyAndToJsonWritesItBack()
	{
		GameConfig c = GameConfig.Factory("{\"dlap_uid\":\"u1\",\"gstory_type_id\":7,\"scenario_id\":\"3\","
			+ "\"clear_flag\":\"1\",\"free_play_end_flag\":0,\"next_free_play_flag\":\"2\",\"bgm_flag\":\"True\","
			+ "\"display_fit\":\"width_height\",\"score\":\"42\",\"clear_dialog_type\":\"abc\",\"next_scenario_id\":\"\"}");

		// Worked values: the number 7 becomes "7", "1" is TRUE, 0 is FALSE, "2" and "True" are
		// NONE, "abc" gives dialog number 0, and an empty next_scenario_id is null.
		Assert.True(c.IsReady);
		Assert.Equal("7", c.GstoryTypeId);
		Assert.Equal(GameConfig.Tribool.TRUE, c.IsClear);
		Assert.Equal(GameConfig.Tribool.FALSE, c.IsFreePlayEnd);
		Assert.Equal(GameConfig.Tribool.NONE, c.IsNextFreePlay);
		Assert.Equal(GameConfig.Tribool.NONE, c.EnableBgm);
		Assert.Equal(GameConfig.DisplayFitCode.WIDTH_HEIGHT, c.DisplayFit);
		Assert.Equal(42, c.Score);
		Assert.Equal(9, c.BranchScore);
		Assert.Equal(0, c.ClearDialogNumber);
		Assert.Null(c.NextScenarioId);

		// ToJson writes only these five keys, all as strings, so free_play_end_flag 0 returns as
		// "0"; the other parsed values are left out.
		var back = (Dictionary<string, object>)MiniJson.Deserialize(c.ToJson());
		Assert.Equal(new Dictionary<string, object> {
			{ "dlap_uid", "u1" }, { "gstory_type_id", "7" }, { "scenario_id", "3" },
			{ "clear_flag", "1" }, { "free_play_end_flag", "0" } }, back);
	}

	[Fact]
	public void FactoryFromDictionarySetsRemarketingFlags()
	{
		// The dictionary overload sets both static flags on each call: "1" and "true" count as
		// set, while 0L and a missing key count as cleared.
		GameConfig.Factory(new Dictionary<string, object> {
			{ "prologue_play_end_flag", "1" }, { "free_play_end_flag", 0L } });
		Assert.True(GameConfig.IsReportPrologueEnd);
		Assert.False(GameConfig.IsReportFreePlayEnd);

		GameConfig.Factory(new Dictionary<string, object> { { "free_play_end_flag", "true" } });
		Assert.False(GameConfig.IsReportPrologueEnd);
		Assert.True(GameConfig.IsReportFreePlayEnd);

		// The string factory leaves them alone.
		GameConfig.Factory("{\"prologue_play_end_flag\":\"1\",\"free_play_end_flag\":\"0\"}");
		Assert.False(GameConfig.IsReportPrologueEnd);
		Assert.True(GameConfig.IsReportFreePlayEnd);
	}

	[Fact]
	public void MergeOverwritesOnlyWithSentValues()
	{
		// Merge rules in numbers: an empty GstoryTypeId keeps "1", and ScenarioId "9" and
		// IsPlayEnd FALSE are copied. The unset ClearDialogNumber keeps 2, but the unset Score
		// replaces 5 with int.MinValue, and FALSE does not clear IsSecretAlert TRUE.
		var target = new GameConfig(true) {
			DlapUid = "u", GstoryTypeId = "1", IsClear = GameConfig.Tribool.TRUE,
			ClearDialogNumber = 2, Score = 5, IsSecretAlert = GameConfig.Tribool.TRUE };
		target.Merge(new GameConfig(true) {
			GstoryTypeId = "", ScenarioId = "9", IsPlayEnd = GameConfig.Tribool.FALSE,
			IsSecretAlert = GameConfig.Tribool.FALSE });

		Assert.Equal("u", target.DlapUid);
		Assert.Equal("1", target.GstoryTypeId);
		Assert.Equal("9", target.ScenarioId);
		Assert.Equal(GameConfig.Tribool.TRUE, target.IsClear);
		Assert.Equal(GameConfig.Tribool.FALSE, target.IsPlayEnd);
		Assert.Equal(2, target.ClearDialogNumber);
		Assert.Equal(int.MinValue, target.Score);
		Assert.Equal(GameConfig.Tribool.TRUE, target.IsSecretAlert);
		Assert.Null(target.SecretAlertGstoryTypeId);

		// A source with IsSecretAlert TRUE copies its GstoryTypeId into SecretAlertGstoryTypeId,
		// unless it carries its own value, as "7" shows next.
		target.Merge(new GameConfig(true) { GstoryTypeId = "4", IsSecretAlert = GameConfig.Tribool.TRUE });
		Assert.Equal("4", target.SecretAlertGstoryTypeId);
		target.Merge(new GameConfig(true) { GstoryTypeId = "4", SecretAlertGstoryTypeId = "7", IsSecretAlert = GameConfig.Tribool.TRUE });
		Assert.Equal("7", target.SecretAlertGstoryTypeId);

		// Merge ignores a config built with false entirely.
		target.Merge(new GameConfig(false) { ScenarioId = "x", Score = 1 });
		Assert.Equal("9", target.ScenarioId);
		Assert.Equal(int.MinValue, target.Score);
	}

	[Fact]
	public void SiteIsTheConfiguredOne()
	{
		// The store URL is built from this identifier.
		Application.identifier = "com.example.astra";

		Assert.IsType<VLAstraEn>(VLSiteData.Site);
		Assert.False(VLSiteData.Site.isQualityReviewFlag);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.astra", VLSiteData.Site.StoreURL);
	}

	[Fact]
	public void DirectoriesAreUnderServerAndSiteDomain()
	{
		// All four directories sit under the server root plus the site's "astra/" folder.
		Assert.Equal("http://127.0.0.1:8765/astra/", VLDirectory.OS.Url);
		Assert.Equal("http://127.0.0.1:8765/astra/", VLDirectory.SrcVersion.Url);
		Assert.Equal("http://127.0.0.1:8765/astra/dl/gstory/", VLDirectory.SrcGstory.Url);
		Assert.Equal("http://127.0.0.1:8765/astra/dl/", VLDirectory.SrcDl.Url);
	}
}
