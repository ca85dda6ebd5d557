/*
 * Menu tests drive the stage list, stage detail, tech and lucky wheel screens through the host's
 * click commands. They check the labels, sprites, bars and saved player data that follow. Saved
 * progress is written straight into PlayerPrefs, and Restart is called so that the screens read
 * it. Paid offers go through only where CmBillingAndroid.Instance.answerPaid is set true first.
 * Each test builds on the gold, levels and lucky times it has just set up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stage list, the stage detail, the tech upgrades and the lucky wheel, driven through the player's commands.</summary>
public class MenuTests : GameTest
{
	string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
	float Bar(string path) { return Find(path).GetComponent<UIProgressBar>().value; }

	void Pass(int stage, string evaluate, int star)
	{
		// For example, Pass(1, "S", 2) saves Pass1 = 1, evaluate1 = "S" and star1 = 2.
		PlayerPrefs.SetInt("Pass" + stage, stage);
		PlayerPrefs.SetString("evaluate" + stage, evaluate);
		PlayerPrefs.SetInt("star" + stage, star);
	}

	[Fact]
	public void StageListShowsClearedCurrentAndLockedStagesAndTabsAfterStageOne()
	{
		Run("click EnterButton");
		// On a fresh save there is no Hard tab, stage 1 is current and stage 2 is locked.
		Assert.Null(Find("TollgatePrefab/Hard"));
		Assert.NotNull(Find("Stage1/Now"));
		Assert.NotNull(Find("Stage2/Lock"));
		Run("click BackBt");
		Assert.Null(Find("TollgatePrefab"));
		Assert.NotNull(Find("LoginPrefab"));

		Pass(1, "S", 2);
		Pass(2, "B", 0);
		Restart();
		Run("click EnterButton");
		Assert.Equal("Text_S", Find("Stage1/Grade").GetComponent<UISprite>().spriteName);
		// star 2 shows Star3 and star 0 shows only Star1, so a stage shows one star more than its
		// stored value.
		Assert.NotNull(Find("Stage1/Star3"));
		Assert.Equal("Text_B", Find("Stage2/Grade").GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { true, false, false }, new[] { "Star1", "Star2", "Star3" }.Select(s => Find("Stage2/" + s) != null));
		Assert.NotNull(Find("Stage3/Now"));
		Assert.NotNull(Find("Stage3/Particles_Gate"));
		// With stage 3 current, the list sits scrolled to y -100.
		Assert.Equal(-100, Find("TollgatePrefab/Scroll").transform.localPosition.y);
		// A locked stage ignores the click, and no detail opens.
		Run("click Stage4");
		Assert.NotNull(Find("Stage4/Lock"));
		Assert.Null(Find("TollgateDetailPrafab"));

		Run("click Hard");
		Assert.Equal(EnDifficultType.Type_Elite, TollgatePrefab.self.DType);
		// The second toggle's sprite is raised to depth 5 above the others at 4.
		Assert.Equal(new[] { 4, 5, 4 }, TollgatePrefab.self.difficultToggleListSprite.Select(s => s.depth));
		Run("click Stage3");
		Assert.Null(Find("TollgatePrefab"));
		// The detail keeps the Elite choice made on the list.
		Assert.Equal(EnDifficultType.Type_Elite, TollgateDetailPrafab.self.dType);
		Assert.Equal(3, Find("TollgateDetailPrafab/StageNum").GetComponent<ImageNum>().num);
	}

	string PropShown() { return Find("PropPrefab") == null ? null : Label("PropPrefab/Info"); }

	void CloseProp()
	{
		Run("click PropPrefab/BackButton");
		Wait(0.2f);
	}

	void OpenDetail(int stage)
	{
		Run("click EnterButton");
		Run("click Stage" + stage);
	}

	[Fact]
	public void SelectingEachHeroShowsItsStatsAndThePreviewHeroFires()
	{
		OpenDetail(1);
		Transform preview = Find("TollgateDetailPrafab/Defender").transform;
		// Each row holds hero id, name, attack bar and speed bar. Hero 1 comes last, so the checks
		// after the loop see it selected.
		var stats = new[] {
			new object[] { 2, "双枪手", 0.25f, 0.70f }, new object[] { 3, "火箭兵", 0.50f, 0.60f },
			new object[] { 4, "骷髅战士", 0.35f, 0.90f }, new object[] { 5, "激光战神", 0.40f, 1f },
			new object[] { 1, "机枪兵", 0.30f, 0.80f } };
		foreach (object[] hero in stats)
		{
			GameObject[] before = Bullets(preview);
			// Run returns an empty reply for a command it handled.
			Assert.Equal("", Run("click Hero" + hero[0]));
			Assert.Equal(hero[1], Label("HeroName"));
			Assert.Equal("1", Label("Level"));
			Assert.Equal((float)hero[2], Bar("AtkBar"), 3);
			Assert.Equal((float)hero[3], Bar("SpeedBar"), 3);
			Assert.NotNull(Find("Defender/Hero" + hero[0]));
			// Selecting a hero makes the preview fire: a bullet child that was not there before
			// must appear.
			Assert.Contains(Bullets(preview), b => !before.Contains(b));
			Wait(1f);
		}
		// Hero 1 shows Money 100 and no info. Hero 3 hides Money and shows its info line.
		Assert.Equal("100", Label("Money"));
		Assert.Equal("", Label("Info"));
		Run("click Hero3");
		Assert.Null(Find("TollgateDetailPrafab/Money"));
		Assert.Equal("（火箭弹爆炸，伤及周围敌人）", Label("Info"));
	}

	static GameObject[] Bullets(Transform preview)
	{
		return Enumerable.Range(0, preview.childCount).Select(i => preview.GetChild(i).gameObject).Where(g => g.GetComponent<Bullet>() != null).ToArray();
	}

	[Fact]
	public void EquipSpendsThePriceOrOffersTheGoldPropAndHeroFourIsOfferedItsProp()
	{
		OpenDetail(1);
		Run("click Hero4");
		// Hero 4 is not bought with gold; equipping it opens its own offer.
		Run("click EquipBt");
		Assert.Equal("获得骷髅战士", PropShown());
		CloseProp();
		Run("click Hero2");
		Run("click EquipBt");
		Assert.Equal("金币礼包", PropShown());
		CloseProp();
		Assert.Null(PlayerObject.self.GetDefenderInfoById(2));
		PlayerObject.self.AddGold(1000);
		// 1000 gold minus the price leaves 200, shown on both the label and the gold counter.
		Run("click EquipBt");
		Assert.Equal(200, PlayerObject.self.Gold);
		Assert.Equal(1, PlayerObject.self.GetDefenderInfoById(2).Level);
		Assert.Null(Find("TollgateDetailPrafab/EquipBt"));
		Assert.Equal("200", Label("Money"));
		Assert.Equal(200, Find("Gold/Num").GetComponent<ImageNum>().num);
		Assert.Equal("装备[FFFF00]双枪手[-]成功", Label("GetRewardTipsItemPrefab/Label"));
	}

	[Fact]
	public void UpgradeWithGoldReachesLevelSevenThenTheFullUpgradePropTakesItToTen()
	{
		OpenDetail(1);
		Run("click UpgradeBt");
		Assert.Equal("机枪兵满级", PropShown());
		CloseProp();
		// The 2100 gold is all spent by the six upgrades to level 7, leaving 0.
		PlayerObject.self.AddGold(100 + 200 + 300 + 400 + 500 + 600);
		for (int level = 2; level <= 7; level++)
		{
			Run("click UpgradeBt");
			Assert.Equal(level.ToString(), Label("Level"));
		}
		Assert.Equal(0, PlayerObject.self.Gold);
		Assert.Equal(7, PlayerObject.self.GetDefenderInfoById(1).Level);
		Assert.Equal(0.60f, Bar("AtkBar"), 3);
		// At level 7 the gold upgrade is disabled; only the paid full upgrade takes the hero to
		// 10.
		Assert.False(Find("UpgradeBt").GetComponent<UIButton>().isEnabled);
		Assert.Null(Find("TollgateDetailPrafab/Money"));
		Assert.Null(Find("TollgateDetailPrafab/FullLevel"));
		Run("click UpgradeFullBt");
		Assert.Equal("机枪兵满级", PropShown());
		CmBillingAndroid.Instance.answerPaid = true;
		Run("click GetButton");
		Assert.Equal("10", Label("Level"));
		Assert.NotNull(Find("TollgateDetailPrafab/FullLevel"));
		Assert.False(Find("UpgradeFullBt").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void HeroFivesLotteryButtonOpensTheWheelAndTheDetailComesBackThenBackGoesToTheList()
	{
		OpenDetail(1);
		Run("click Hero5");
		Assert.Null(Find("TollgateDetailPrafab/EquipBt"));
		// Hero 5 has no Equip button. Its Lottery button swaps the detail for the wheel, and Back
		// on the wheel reopens the detail on hero 5.
		Run("click LotteryBt");
		Assert.NotNull(Find("LuckyPrefab"));
		Assert.Null(Find("TollgateDetailPrafab"));
		Run("click LuckyPrefab/BackBt");
		Assert.Null(Find("LuckyPrefab"));
		Assert.Equal("激光战神", Label("TollgateDetailPrafab/HeroName"));
		Run("click TollgateDetailPrafab/BackBt");
		Assert.Null(Find("TollgateDetailPrafab"));
		Assert.NotNull(Find("TollgatePrefab/Scroll/Stage1"));
	}

	[Fact]
	public void EnterOffersTheGoldPropForAnUnownedHeroAndTechThenStrengthenPastStageOne()
	{
		OpenDetail(1);
		Run("click Hero2");
		// Entering with an unowned hero and too little gold brings the gold pack. With 800 added,
		// Enter buys the hero and the detail stays open.
		Run("click EnterBt");
		Assert.Equal("金币礼包", PropShown());
		CloseProp();
		PlayerObject.self.AddGold(800);
		Run("click EnterBt");
		Assert.NotNull(PlayerObject.self.GetDefenderInfoById(2));
		Assert.NotNull(Find("TollgateDetailPrafab"));

		Pass(1, "A", 1);
		Restart();
		// Past stage 1, Enter with all techs unset brings the tech pack. With all four techs at 3,
		// it brings the hero upgrade offer instead.
		OpenDetail(2);
		Assert.Equal("骷髅战士", Label("HeroName"));
		Run("click Hero1");
		Run("click EnterBt");
		Assert.Equal("科技全满", PropShown());

		foreach (string tech in new[] { "点石成金", "攻击强化", "暴击强化", "生命强化" }) PlayerPrefs.SetInt(tech, 3);
		Restart();
		OpenDetail(2);
		Run("click Hero1");
		Run("click EnterBt");
		Assert.Equal("机枪兵满级", PropShown());
	}

	[Fact]
	public void TechItemsShowStarsCostAndInfoAndAnUpgradeSpendsItsCostAndSetsTheRatio()
	{
		// The third tech at level 3 shows as maxed: all stars on, no price and the button off.
		PlayerPrefs.SetInt("暴击强化", 3);
		Restart();
		Run("click StrenthButton");
		StrengthItemPrefab[] rows = StrengthPrefab.self.itemPrefabList.ToArray();
		Assert.Equal(new[] { "点石成金", "攻击强化", "暴击强化", "生命强化" }, rows.Select(r => r.nameLabel.text));
		// Info#2 and UpgradeBt#2 reach the same row as rows[1], whose stars the upgrade below
		// turns on.
		Assert.Equal("攻击力增加10%", Label("Info#2"));
		Assert.Equal("500", Label("Money#2"));
		Assert.Equal("暴击率增加15%", rows[2].infoLabel.text);
		Assert.False(rows[2].moneyLabel.gameObject.activeSelf);
		Assert.True(rows[2].maxSprite.gameObject.activeSelf);
		Assert.All(rows[2].starSpriteList, s => Assert.True(s.gameObject.activeSelf));
		Assert.False(rows[2].upgradeBt.isEnabled);

		// The button is enabled but gold is 0, so the click opens the tech offer.
		Run("click UpgradeBt#2");
		Assert.Equal("科技全满", PropShown());
		CloseProp();
		PlayerObject.self.AddGold(1500);
		// 1500 - 500 leaves 1000, and the next level's 1000 brings it to 0. The attack ratio goes
		// 10, then 20.
		Run("click UpgradeBt#2");
		Assert.Equal(1000, PlayerObject.self.Gold);
		Assert.Equal(10, PlayerObject.self.AddAtkRatio);
		Assert.Equal(new[] { true, false, false }, rows[1].starSpriteList.Select(s => s.gameObject.activeSelf));
		Run("click UpgradeBt#2");
		Assert.Equal(0, PlayerObject.self.Gold);
		Assert.Equal(20, PlayerObject.self.AddAtkRatio);
		Assert.Equal("攻击力增加30%", Label("Info#2"));
		Assert.Equal("2000", Label("Money#2"));
		PlayerObject.self.AddGold(500);
		// The first tech costs exactly the 500 added here and sets the gold ratio to 100.
		Run("click UpgradeBt#1");
		Assert.Equal(0, PlayerObject.self.Gold);
		Assert.Equal(100, PlayerObject.self.AddGoldRatio);

		Run("click UpgradeFullBt");
		Assert.Equal("科技全满", PropShown());
		CmBillingAndroid.Instance.answerPaid = true;
		Run("click GetButton");
		// The paid full tech maxes every row and disables its own button.
		Assert.All(rows, r => Assert.True(r.maxSprite.gameObject.activeSelf));
		Assert.False(Find("UpgradeFullBt").GetComponent<UIButton>().isEnabled);
		Run("click StrengthPrefab/BackBt");
		Assert.Null(Find("StrengthPrefab"));
		Assert.NotNull(Find("LoginPrefab"));
	}

	/// <summary>The seed picks the slot: the first roll of seed 1 is 25 (slot 2), of 14 is 4 (slot 1), of 13 is 52 (slot 4).</summary>
	void Draw(int seed)
	{
		UnityEngine.Random.seed = seed;
		Run("click DrawBt");
	}

	[Fact]
	public void DrawSpendsALuckyTimeSpinsAndGrantsTheSlotItStopsOnThenGoesToBilling()
	{
		// Lucky times run 2, then 1 after seed 1, back to 2 from slot 2, then 1 after seed 14 and
		// 0 after seed 13. AddLuckyTimes(1) makes it 1, and the second seed 13 makes it 0.
		PlayerObject.self.AddLuckyTimes(2);
		Run("click LuckyButton");
		Assert.Equal(2, Find("LuckyPrefab/Times").GetComponent<ImageNum>().num);
		Assert.Null(Find("CostTips"));
		Draw(1);
		Assert.Equal(1, PlayerObject.self.LuckyTimes);
		Wait(1f);
		// One second into the spin, exactly one slot is lit.
		Assert.Single(LuckyPrefab.self.LotteryItemPrefabList, s => s.toggle.value);
		Wait(8f);
		Assert.True(Find("Slot2").GetComponent<UIToggle>().value);
		Assert.Equal(2, PlayerObject.self.LuckyTimes);
		Assert.Equal(2, Find("LuckyPrefab/Times").GetComponent<ImageNum>().num);

		Draw(14);
		Wait(1f);
		Assert.Equal(0, PlayerObject.self.Gold);
		// Gold arrives only when the spin stops: none at 1 s, and 500 by 9 s.
		Wait(8f);
		Assert.Equal(500, PlayerObject.self.Gold);
		Assert.Contains("金币+500", log.ToString());

		Draw(13);
		Wait(9f);
		Assert.Equal(1, PlayerObject.self.GetDefenderInfoById(5).Level);
		Assert.Equal("恭喜获得激光战神", Label("LuckyDefenderPrefab/Info"));
		Run("click LuckyDefenderPrefab/CloseBt");
		Assert.Null(Find("LuckyDefenderPrefab"));
		PlayerObject.self.SetDefenderListById(5, 3);
		PlayerObject.self.AddLuckyTimes(1);
		// Drawing hero 5 again when it is already at level 3 leaves the level at 3.
		Draw(13);
		Wait(9f);
		Assert.Equal(3, PlayerObject.self.GetDefenderInfoById(5).Level);
		Run("click LuckyDefenderPrefab/CloseBt");
		// With no times left, the cost tip and the paid draw sprite show. A draw then goes to
		// billing, which answers unpaid, so the count stays 0.
		Assert.NotNull(Find("CostTips"));
		Assert.Equal("Text_sanshilianchou2", Find("DrawBt/Sprite").GetComponent<UISprite>().spriteName);

		Run("click DrawBt");
		Assert.Contains("Billing 011: unpaid", log.ToString());
		Assert.Equal(0, PlayerObject.self.LuckyTimes);
		Run("click LuckyPrefab/BackBt");
		Assert.NotNull(Find("LoginPrefab"));
	}
}
