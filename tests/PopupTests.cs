/*
 * Exercises the start menu, loading overlay, prop purchase popup, billing grants, quit dialog,
 * reward tips, system alarm, music and saved progress through the GameTest helpers. Find locates
 * scene objects, Run sends clicks and keys, Wait advances time, Restart begins a new session, and
 * log collects text output. Each test reads results back from the scene, the manager's audio
 * source, PlayerObject.self or the log. Many checks depend on timing, with Wait amounts falling on
 * either side of a delay.
 */
using System.Linq;
using JsonConfig;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
	/// <summary>
	/// Returns the text shown by the UILabel on the object at path, so the checks compare what the
	/// player sees.
	/// </summary>
	string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void StartShowsTheMenuUnderTheLoadingOverlayWithMusicAndAnalytics()
	{
		// Straight after start, the login buttons and the loading overlay exist, music is playing
		// at manager.volume scaled from 0–100 to 0–1, and analytics has logged a resume.
		foreach (string button in new[] { "EnterButton", "StrenthButton", "LuckyButton", "ClearButton" })
			Assert.NotNull(Find("LoginPrefab/" + button));
		Assert.NotNull(Find("PropNode/LoadingPrefab"));
		Assert.True(manager.gameSource.isPlaying);
		Assert.Equal(manager.volume / 100.0f, manager.gameSource.volume);
		Assert.Contains("DCAgent.onResume", log.ToString());
		// At 1.5 s the loading bar is between 0.4 and 0.6 and no prop popup is shown yet; by 3.5 s
		// the overlay is gone.
		Wait(1.5f);
		Assert.InRange(Find("LoadingPrefab/Bar").GetComponent<UIProgressBar>().value, 0.4f, 0.6f);
		Assert.Null(Find("PropNode/PropPrefab"));
		Wait(2f);
		Assert.Null(Find("LoadingPrefab"));
		Run("click EnterButton");
		Assert.Equal("bgm", manager.gameSource.clip.name);
	}

	[Fact]
	public void PlayerPastStageOneIsOfferedTheGoldPropHalfASecondIn()
	{
		// Saves stage one as passed with an S rating before Restart, so the new session starts
		// with that progress.
		PlayerPrefs.SetInt("Pass1", 1);
		PlayerPrefs.SetString("evaluate1", "S");
		PlayerPrefs.SetInt("star1", 0);
		Restart();
		// A check at 0.3 s and another at 0.6 s fall on either side of the popup's half-second
		// delay.
		Wait(0.3f);
		Assert.Null(Find("PropPrefab"));
		Wait(0.3f);
		Assert.Equal(ClientConfigs.Self.CfgProp.FindItem<PropItem>(1).name, Label("PropPrefab/Info"));
	}

	[Fact]
	public void TimedPropCountsDownThenRunsItsBackAction()
	{
		bool back = false;
		// Prop 14 with an 8-second timer: the label reads 8, then 7 after 1.05 s, and by 9.05 s
		// the back callback has run and the popup is gone.
		PropPrefab.Create(14, 8, null, () => back = true);
		Assert.Equal("8", Label("PropPrefab/Time"));
		Wait(1.05f);
		Assert.Equal("7", Label("PropPrefab/Time"));
		Wait(8f);
		Assert.True(back);
		Assert.Null(Find("PropPrefab"));
	}

	[Fact]
	public void GetGoesToBillingWhichAnswersUnpaidAndBackCloses()
	{
		// Billing is not set to answer paid here, so pressing Get leaves Gold and BuyCount at
		// zero.
		PropPrefab.Create(1);
		Run("click GetButton");
		Assert.Contains("Billing 001: unpaid", log.ToString());
		Assert.Equal(0, PlayerObject.self.Gold);
		Assert.Equal(0, PlayerObject.self.BuyCount);
		Run("click BackButton");
		Wait(0.2f);
		Assert.Null(Find("PropPrefab"));
	}

	[Fact]
	public void GoldCounterBuyButtonOpensTheGoldProp()
	{
		Run("click StrenthButton");
		Run("click StrengthPrefab/Gold/Buy");
		Assert.Equal(ClientConfigs.Self.CfgProp.FindItem<PropItem>(1).name, Label("PropPrefab/Info"));
	}

	/// <summary>
	/// Sets the billing stub to report payment, opens the popup for prop and presses Get, then
	/// waits 0.2 s for the grant. answerPaid stays true for later calls in the same test.
	/// </summary>
	void BuyPaid(int prop)
	{
		CmBillingAndroid.Instance.answerPaid = true;
		PropPrefab.Create(prop);
		Run("click GetButton");
		Wait(0.2f);
	}

	[Fact]
	public void EachPaidGrantTakesEffectWithItsRewardTip()
	{
		PlayerObject player = PlayerObject.self;
		BuyPaid(1);
		Assert.Equal(2000, player.Gold);
		BuyPaid(3);
		Assert.Equal(3, player.GetSkillInfoById(1).Num);
		BuyPaid(5);
		Assert.Equal(10, player.LuckyTimes);
		BuyPaid(12);
		Assert.NotNull(player.GetDefenderInfoById(4));
		BuyPaid(7);
		Assert.Equal(10, player.GetDefenderInfoById(1).Level);
		BuyPaid(2);
		Assert.All(player.StrengthInfoList, s => Assert.Equal(3, s.level));
		Assert.Equal(30, player.AddAtkRatio);
		// Calls billing directly with code 011, which adds 30 to the 10 lucky times already
		// granted, giving 40.
		CmBillingAndroid.Instance.DoBilling(true, true, "011", "", "GameManager", "LucyTimes");
		Assert.Equal(40, player.LuckyTimes);
		// Reads the tip texts in child order, which matches the order of the grants.
		string[] tips = Enumerable.Range(0, Find("GetRewardTipsPrefab/Items").transform.childCount)
			.Select(i => Find("GetRewardTipsPrefab/Items").transform.GetChild(i).GetComponent<GetRewardTipsItemPrefab>().label.text).ToArray();
		Assert.Equal(new[] { "金币+[FFFF00]2000[-]", "空中轰炸+3", "抽奖次数+[FFFF00]10[-]", "获得[FFFF00]骷髅战士[-]",
			"[FFFF00]机枪兵[-]升至满级", "所有科技已升至满级", "抽奖次数+[FFFF00]30[-]" }, tips);
		// The expected BuyCount is the sum 2+2+4+10+6+6 = 30 over these purchases.
		Assert.Equal(2 + 2 + 4 + 10 + 6 + 6, player.BuyCount);
	}

	[Fact]
	public void ClearDataWipesTheSavedProgress()
	{
		PlayerObject.self.AddGold(500);
		Run("click ClearButton");
		Restart();
		Assert.Equal(0, PlayerObject.self.Gold);
	}

	[Fact]
	public void EscapeOpensOneQuitDialogThatContinuesOrLeaves()
	{
		// Two Escape presses must still leave exactly one QuitPrefab active.
		Run("key Escape");
		Run("key Escape");
		Assert.Single(EngineHost.AllActive(), g => g.name == "QuitPrefab");
		Run("click ContinueButton");
		Assert.Null(Find("QuitPrefab"));
		Run("key Escape");
		Run("click QuitButton");
		Assert.Contains("DCAgent.onKillProcessOrExit", log.ToString());
		Assert.True(EngineHost.quitRequested);

		// quitRequested is reset first so that the next check depends only on this click, which is
		// made with IsOpenPay false.
		EngineHost.quitRequested = false;
		manager.IsOpenPay = false;
		Run("click QuitButton");
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void RewardTipsStackAndGoWhenTheirAnimationEnds()
	{
		GetRewardTipsPrefab.Show("a");
		Wait(0.5f);
		GetRewardTipsPrefab.Show("b");
		Transform items = Find("GetRewardTipsPrefab/Items").transform;
		// The older tip sits 60 units above the newer one, which is at y 0.
		Assert.Equal(new[] { 60f, 0f }, new[] { items.GetChild(0).localPosition.y, items.GetChild(1).localPosition.y });
		// At 1.7 s only the first tip has expired; at 2.3 s the second, shown at 0.5 s, is gone as
		// well, and so is the prefab.
		Wait(1.2f);
		Assert.Equal(1, items.childCount);
		Wait(0.6f);
		Assert.Null(Find("GetRewardTipsPrefab"));
	}

	[Fact]
	public void SystemAlarmShowsAfterItsDelayAndErrorCodeTwoShowsNothing()
	{
		// With a 1 s delay, the alpha is still 0.01 at 0.5 s and reaches 1 at 1.1 s; the alarm is
		// gone by 2.8 s.
		SystemAlarmPrefab.Show("网络异常", 1f);
		UIPanel panel = Find("SystemAlarmPrefab").GetComponent<UIPanel>();
		Wait(0.5f);
		Assert.Equal(0.01f, panel.alpha);
		Wait(0.6f);
		Assert.Equal(1f, panel.alpha);
		Assert.Equal("网络异常", Label("SystemAlarmPrefab/Label"));
		Wait(1.7f);
		Assert.Null(Find("SystemAlarmPrefab"));
		// Error code 2 creates no alarm, while code 5 shows the code itself as the label.
		SystemAlarmPrefab.ShowError(2, 0);
		Assert.Null(Find("SystemAlarmPrefab"));
		SystemAlarmPrefab.ShowError(5, 0);
		Assert.Equal("5", Label("SystemAlarmPrefab/Label"));
	}

	[Fact]
	public void PauseAndResumeReachAnalyticsAndChangeBgmFadesOverToTheNewClip()
	{
		Run("pause");
		Assert.Contains("DCAgent.onPause", log.ToString());
		Run("resume");
		// Counts the occurrences of the resume entry: the one from start-up plus this one gives 2.
		Assert.Equal(2, log.ToString().Split("DCAgent.onResume").Length - 1);
		manager.ChangeBGM("victory");
		// One second into the change, the volume is between 0.05 and 0.2; by six seconds the new
		// clip plays at 0.3, compared to three decimal places.
		Wait(1f);
		Assert.InRange(manager.gameSource.volume, 0.05f, 0.2f);
		Wait(5f);
		Assert.Equal("victory", manager.gameSource.clip.name);
		Assert.True(manager.gameSource.isPlaying);
		Assert.Equal(0.3f, manager.gameSource.volume, 3);
	}

	[Fact]
	public void GoldLuckyTimesAndBuyCountSurviveARestart()
	{
		PlayerObject.self.AddGold(500);
		PlayerObject.self.AddLuckyTimes(3);
		PlayerObject.self.AddBuyCount(2);
		Restart();
		Assert.Equal(new[] { 500, 3, 2 }, new[] { PlayerObject.self.Gold, PlayerObject.self.LuckyTimes, PlayerObject.self.BuyCount });
	}
}
