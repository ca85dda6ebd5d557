/*
 * Battle tests start a stage through BattleMainPrefab.Create with a tollgate from the config
 * tables. They then drive the fight with the host's text commands and game-time waits, and assert
 * on what the scene tree, labels, bars and saved player data show. The BattleTest base supplies
 * the shared moves: finding enemies on screen, pressing and dragging toward them, holding fire for
 * a while, clearing waves and reaching stage 2's revive offer. Each test sets PlayerPrefs and
 * PlayerObject data before calling Battle. Prop15 and Teach are the saved flags that the gift and
 * tutorial tests show being set to 1 when those steps end.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JsonConfig;
using UnityEngine;
using Xunit;

/// <summary>Starts battles the way the detail screen does and fights them like a player.</summary>
public abstract class BattleTest : GameTest
{
	/// <summary>
	/// An unknown stage id hands a null item to Create. The defaults are hero 1 on the normal
	/// level.
	/// </summary>
	protected BattleMainPrefab Battle(int stage, int hero = 1, EnDifficultType difficulty = EnDifficultType.Type_Nomal)
	{
		return BattleMainPrefab.Create(ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(stage), hero, difficulty);
	}

	/// <summary>
	/// Enemies is read fresh on each use, so loops see enemies that spawned or died since the last
	/// read. It needs an open battle, because self is null otherwise.
	/// </summary>
	protected static List<Enemy> Enemies { get { return BattleMainPrefab.self.GetJudgeAllEnemy(); } }

	/// <summary>
	/// This gives the screen point that Press hands to the press command.
	/// </summary>
	protected static Vector3 OnScreen(Component c) { return GameManager.Self.cameralll.WorldToScreenPoint(c.transform.position); }

	protected string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	protected void Press(Component target)
	{
		Vector3 s = OnScreen(target);
		// InvariantCulture with the "0" format gives whole pixels and no locale separator. For
		// example, (212.6, 540.2) becomes "press BattleMainPrefab 213 540".
		Run(string.Format(CultureInfo.InvariantCulture, "press BattleMainPrefab {0:0} {1:0}", s.x, s.y));
	}

	/// <summary>Holds the press on the lowest enemy in view, following it by drags, until the wave is gone or time is up.</summary>
	protected void Fight(float seconds)
	{
		bool held = false;
		// The loop moves in 0.2 s steps, so Fight(20) makes at most 100 moves. It stops early when
		// the battle closes or no enemy is left.
		for (float t = 0; t < seconds && BattleMainPrefab.self != null && Enemies.Count > 0; t += 0.2f)
		{
			Enemy e = Enemies.Where(x => x.isVisible).OrderBy(x => x.transform.position.y).FirstOrDefault();
			if (e != null && !held) Press(e);
			else if (e != null)
			{
				// The drag sends the offset from the pointer's current position to the enemy. For
				// example, an enemy at (300, 600) with the pointer at (280, 590) drags by 20 10.
				Vector3 s = OnScreen(e) - Input.mousePosition;
				Run(string.Format(CultureInfo.InvariantCulture, "drag BattleMainPrefab {0:0} {1:0}", s.x, s.y));
			}
			// Once set, held stays true even on turns with no visible enemy. So only one press is
			// ever sent, and the single release at the end matches it.
			held |= e != null;
			Wait(0.2f);
		}
		// No release is sent when nothing was pressed or when the battle has already closed.
		if (held && BattleMainPrefab.self != null) Run("release BattleMainPrefab");
	}

	/// <summary>Stage 2 on the hard level: shoots the first enemy down, then lets the other shoot the hero down.</summary>
	protected PropPrefab ReachReviveOffer()
	{
		// Stage 2 battles here set Prop15 to 2. The gift test further down leaves it unset, and
		// there the gift pauses the battle at 5.1 s.
		PlayerPrefs.SetInt("Prop15", 2);
		Battle(2, 1, EnDifficultType.Type_Difficult);
		// The gift test sees stage 2's first two enemies by 5.1 s, so Enemies[0] exists after 8 s.
		Wait(8);
		Enemy first = Enemies[0];
		Press(first);
		// 300 frames of 1/30 s cap this wait at 10 s. It ends early once the enemy is destroyed,
		// because a destroyed Unity object compares equal to null.
		for (int f = 0; f < 300 && first != null; f++) Wait(1f / 30);
		// Releasing stops fire, so the remaining enemy can wear the hero down.
		Run("release BattleMainPrefab");
		// This waits up to 900 frames (30 s) for the offer and gives null if it never opens.
		for (int f = 0; f < 900 && PropPrefab.self == null; f++) Wait(1f / 30);
		return PropPrefab.self;
	}

	/// <summary>Waits for each of the next `count` waves and shoots it down.</summary>
	protected void ClearWaves(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Each wave gets up to 10 s to appear, then at most 30 s of fighting.
			for (int f = 0; f < 300 && Enemies.Count == 0; f++) Wait(1f / 30);
			Fight(30);
		}
	}
}

public class StageTests : BattleTest
{
	[Fact]
	public void OpeningDialogThenWavesThatAreShotDownForGoldWhileTheyFireBack()
	{
		Battle(3);
		// The dialog is up at once after Battle, left line first. Each click moves it on, and the
		// second click closes it.
		Assert.Equal("指挥官：敌人的大部队来了！", Text("DialogPrefab/Left"));
		Run("click DialogPrefab");
		Assert.Null(Find("DialogPrefab/Left"));
		Assert.Equal("士兵：火力不够，快顶不住了！", Text("DialogPrefab/Right"));
		Run("click DialogPrefab");
		Assert.Null(Find("DialogPrefab"));
		// The first wave, two enemies, arrives between 4.8 s and 5.1 s after the dialog closes.
		Wait(4.8f);
		Assert.Empty(Enemies);
		Wait(0.3f);
		Assert.Equal(2, Enemies.Count);
		Assert.Equal("敌军来袭", Text("NoticePrefab/Monster"));
		Assert.Equal(1f, Find("WaveBar").GetComponent<UIProgressBar>().value);

		// After the wave is shot down, the death effect and gold pickups are present. The hero's
		// bar below 1 shows the enemies hit back.
		Fight(20);
		Assert.Empty(Enemies);
		Assert.NotNull(Find("DeathPrefab"));
		Assert.NotNull(Find("BattleGoldPrefab"));
		Assert.True(Find("Tf/Hero1/HpBar").GetComponent<UIProgressBar>().value < 1);
		Assert.Equal("精英来袭", Text("NoticePrefab/CreamMonster"));
		// Within 3 s the pickups are gone into the score, which must land between 5 and 9.
		Wait(3);
		Assert.Null(Find("BattleGoldPrefab"));
		int score = Find("ScoreLabel").GetComponent<ImageNum>().num;
		Assert.InRange(score, 5, 9);
		Wait(2.1f);
		// 3 s plus 2.1 s after the fight, the next two enemies are on and the wave bar has halved
		// from 1 to 0.5.
		Assert.Equal(0.5f, Find("WaveBar").GetComponent<UIProgressBar>().value);
		Assert.Equal(2, Enemies.Count);
	}
}

public class HitTests : BattleTest
{
	[Fact]
	public void TheBossIsAnnouncedAndFiresBurstsFromOneGunAtATime()
	{
		PlayerObject.self.SetSkillListById(1, 2);
		Battle(3);
		Run("click DialogPrefab");
		Run("click DialogPrefab");
		// Two uses of skill two, 10.7 s apart, bring the fight to the final-wave and boss notices
		// that are checked 0.7 s after the second use.
		Wait(10);
		Run("click SkillTwoButton");
		Wait(10.7f);
		Run("click SkillTwoButton");
		Wait(0.7f);
		Assert.Equal("最后一波", Text("NoticePrefab/EndMonster"));
		Assert.Equal("BOSS来袭", Text("NoticePrefab/BossMonster"));
		Wait(10.5f);
		// Single throws unless exactly one enemy is a boss, and below, unless exactly one of its
		// guns is active.
		Enemy boss = Enemies.Single(e => e.CurMonster.boss == 1);
		Assert.Equal(EnStatusType.Attack, boss.status);
		Weapon gun = boss.gun.Single(g => g.gameObject.activeSelf);
		Assert.Equal("Particles_Laser", gun.transform.GetChild(0).name);
		// After 10.5 s more, BulletTf must hold at least five bullets.
		Assert.True(Find("BulletTf").transform.childCount >= 5);
	}

	[Fact]
	public void ARocketSplashesTheNeighbourForHalfItsDamageOrAllOfItOnACrit()
	{
		PlayerPrefs.SetInt("Teach", 1);
		// Hero 3 is used with the tutorial flag already set. Both enemies start at 60 life.
		Battle(1, 3);
		Wait(8.5f);
		Enemy left = Enemies[0], right = Enemies[1];
		Press(left);
		// Fire is held on the left enemy only until its life first changes, at most 150 frames (5
		// s), so a single rocket is measured.
		for (int i = 0; i < 150 && left.GetLife() == 60; i++) Wait(1f / 30);
		Run("release BattleMainPrefab");
		// The neighbour loses half of the left enemy's loss, using integer halving. A 50 hit
		// leaves right at 60 - 25 = 35, and a 100 hit leaves it at 60 - 50 = 10.
		Assert.Equal(60, right.GetLife() + (60 - left.GetLife()) / 2);
		Assert.True(60 - left.GetLife() == 50 || 60 - left.GetLife() == 100);
	}

	[Fact]
	public void AHitTakesItsShareOfTheLifeWithTheTechBonusAndShowsAtOnce()
	{
		PlayerPrefs.SetInt("Prop15", 2);
		PlayerObject.self.ChangeHpRatio(20);
		Hero hero = Battle(2).hero;
		hero.BeHit(12, hero.transform.position, 11);
		// No Wait follows BeHit, so the bar must already read 0.9, to three places, when the call
		// returns.
		Assert.Equal(0.9f, hero.HpBar.value, 3);
	}

	[Fact]
	public void AOneClipEnemyFiresNoFasterAfterThePauseButton()
	{
		PlayerPrefs.SetInt("Teach", 1);
		Hero hero = Battle(1).hero;
		// Life lost over 4 s after 12 s of play is compared with loss over the 4 s after three
		// pause/continue pairs. The two must agree within 0.15 of full health.
		Wait(12);
		float before = hero.Hpercent();
		Wait(4);
		float lost = before - hero.Hpercent();
		for (int i = 0; i < 3; i++)
		{
			Run("click PauseButton");
			Run("click ContinueButton");
		}
		before = hero.Hpercent();
		Wait(4);
		Assert.InRange(before - hero.Hpercent(), lost - 0.15f, lost + 0.15f);
	}
}

public class EndTests : BattleTest
{
	[Fact]
	public void AWinShowsGradeHealthAndTheStageGoldTimesTheTechRatioAndIsSaved()
	{
		PlayerPrefs.SetInt("Prop15", 2);
		PlayerObject.self.SetDefenderListById(4, 1);
		PlayerObject.self.GetStrengthInfoById(1).level = 1;
		Battle(2, 4);
		Wait(5);
		Fight(20);
		Wait(5);
		Fight(20);
		// 3.1 s after the second fight, the battle screen is gone and the result screen is up.
		Wait(3.1f);
		Assert.Null(Find("BattleMainPrefab"));
		Assert.Equal("Text_zhandoushengli", Find("BattleOverPrefab/Result").GetComponent<UISprite>().spriteName);
		string grade = Find("BattleOverPrefab/Grade").GetComponent<UISprite>().spriteName;
		Assert.Matches("^Text_[SABC]$", grade);
		Assert.Matches("^[0-9]+%$", Text("BattleOverPrefab/Hp"));
		int gold = int.Parse(Text("BattleOverPrefab/Gold"));
		// The reward must be even and between 300 and 499. The saved gold total must equal it.
		Assert.True(gold % 2 == 0 && gold >= 300 && gold < 500);
		Assert.Equal(gold, PlayerObject.self.Gold);
		Assert.NotNull(Find("Particles_Victory/Normal"));
		Assert.Null(Find("Particles_Victory/Elite"));
		// A win shows Next and no Close; the loss test below asserts the reverse.
		Assert.Null(Find("BattleOverPrefab/CloseButton"));
		Run("click NextButton");
		Assert.Null(Find("BattleOverPrefab"));
		Assert.Equal(3, Find("TollgateDetailPrafab/StageNum").GetComponent<ImageNum>().num);
		Assert.Equal("点击升级英雄", Text("UpgradeTeachPrefab/Teach1"));
		// After Restart the list still shows stage 2 passed with the same grade and stage 3
		// current, so the win outlives the restart.
		Restart();
		Run("click EnterButton");
		Assert.NotNull(Find("Stage2/Pass"));
		Assert.Equal(grade, Find("Stage2/Grade").GetComponent<UISprite>().spriteName);
		Assert.NotNull(Find("Stage3/Now"));
	}

	[Fact]
	public void AtNoLifeTheReviveOfferCountsDownToALossThatPaysThePickedUpGold()
	{
		ReachReviveOffer();
		Assert.Equal("狂暴复活", Text("PropPrefab/Info"));
		// The offer opens with the countdown at 8, and it reads 0 after 8 s. One more second turns
		// it into a loss.
		Assert.Equal("8", Text("PropPrefab/Time"));
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		// The score picked up before dying is exactly what the loss later pays and saves.
		int picked = BattleMainPrefab.self.ScoreLabel.num;
		Assert.InRange(picked, 2, 4);
		Wait(8);
		Assert.Equal("0", Text("PropPrefab/Time"));
		Wait(1);
		Assert.Null(Find("BattleMainPrefab"));
		Assert.Equal("Text_zhandoushibai", Find("BattleOverPrefab/Result").GetComponent<UISprite>().spriteName);
		Assert.Equal("Fail_C", Find("BattleOverPrefab/Grade").GetComponent<UISprite>().spriteName);
		Assert.Equal(picked.ToString(), Text("BattleOverPrefab/Gold"));
		Assert.Equal(picked, PlayerObject.self.Gold);
		Assert.NotNull(Find("Particles_Fail/Difficult"));
		Assert.Null(Find("BattleOverPrefab/NextButton"));
		Run("click CloseButton");
		Assert.Equal(2, Find("TollgateDetailPrafab/StageNum").GetComponent<ImageNum>().num);
		Assert.Equal("获得骷髅战士", Text("PropPrefab/Info"));
	}

	[Fact]
	public void ABoughtReviveGivesAPoweredHeroThatCountsDownAndReverts()
	{
		ReachReviveOffer();
		// This is set before GetButton so that the purchase goes through.
		CmBillingAndroid.Instance.answerPaid = true;
		Run("click PropPrefab/GetButton");
		Assert.NotNull(Find("Tf/Hero4"));
		Assert.NotNull(Find("particle_boazou"));
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		Assert.Equal(0.9f, Find("GiftBagNode/PowerBar").GetComponent<UIProgressBar>().value, 3);
		Wait(5);
		Assert.Equal(0.4f, Find("GiftBagNode/PowerBar").GetComponent<UIProgressBar>().value, 3);
		manager.AddProp(14);
		Wait(1);
		Assert.Equal(0.8f, Find("GiftBagNode/PowerBar").GetComponent<UIProgressBar>().value, 3);
		// The powered hero 4 is still there 8.5 s later. Hero 1 is back one second after that,
		// when the gift node is gone and the next offer pauses the battle.
		Wait(8.5f);
		Assert.NotNull(Find("Tf/Hero4"));
		Wait(1);
		Assert.NotNull(Find("Tf/Hero1"));
		Assert.Null(Find("GiftBagNode"));
		Assert.Equal("获得骷髅战士", Text("PropPrefab/Info"));
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		CmBillingAndroid.Instance.answerPaid = false;
		Run("click PropPrefab/BackButton");
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
	}
}

public class SkillTests : BattleTest
{
	[Fact]
	public void TheStrikeKillsOneEnemyAndTheBombingRunAllEachUsingACharge()
	{
		PlayerPrefs.SetInt("Prop15", 2);
		PlayerObject.self.SetSkillListById(1, 2);
		PlayerObject.self.SetSkillListById(2, 1);
		Battle(2);
		// Counts show as "x" and the number. An empty label means no charges, as on SkillOneButton
		// after its use below.
		Assert.Equal("x1", Text("SkillOneButton/Count"));
		Assert.Equal("x2", Text("SkillTwoButton/Count"));
		Wait(9.5f);
		Run("click SkillOneButton");
		// The strike pauses the battle while it runs. By 1.3 s it has resumed with one of the two
		// enemies gone.
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		Assert.Equal("", Text("SkillOneButton/Count"));
		Wait(1.3f);
		Assert.Single(Enemies);
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		Assert.Null(Find("SkillTwoPrefab"));
		Run("click SkillTwoButton");
		Wait(0.7f);
		Assert.Empty(Enemies);
		Assert.Equal("x1", Text("SkillTwoButton/Count"));
		// The saved charge counts drop as well, not just the button labels.
		Assert.Equal(new[] { 1, 0 }, PlayerObject.self.SkillList.Select(s => s.Num));
		Wait(3);
		Assert.Null(Find("SkillOnePrefab"));
	}

	[Fact]
	public void WithNoChargesLeftTheRestockOffersComeUpAndABoughtOneFliesAtOnce()
	{
		PlayerPrefs.SetInt("Prop15", 2);
		Battle(2);
		Wait(9.5f);
		Run("click SkillOneButton");
		// With no charges, a click opens a restock offer and pauses. Back resumes without buying.
		Assert.Equal("精准打击补给", Text("PropPrefab/Info"));
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		Run("click PropPrefab/BackButton");
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		Wait(0.2f);
		Run("click SkillTwoButton");
		Assert.Equal("空中轰炸补给", Text("PropPrefab/Info"));
		CmBillingAndroid.Instance.answerPaid = true;
		// A bought restock fires at once. The bombing effect appears on the click, the enemies are
		// gone 0.7 s later, and the button shows x2.
		Run("click PropPrefab/GetButton");
		Assert.NotNull(Find("SkillOnePrefab"));
		Wait(0.7f);
		Assert.Empty(Enemies);
		Assert.Equal("x2", Text("SkillTwoButton/Count"));
		Assert.Equal("", Text("SkillOneButton/Count"));
	}
}

public class ViewTests : GameTest
{
	[Fact]
	public void AViewportCameraTakesItsRectAndSizeFromItsTwoCorners()
	{
		GameObject go = new GameObject("Viewport");
		Camera cam = go.AddComponent<Camera>();
		UIViewport viewport = go.AddComponent<UIViewport>();
		// The corners sit a third of a unit left and right of the centre and half a unit up and
		// down.
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-1 / 3f, 0.5f, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(1 / 3f, -0.5f, 0);
		viewport.fullSize = 2;
		// One short frame lets the viewport apply its corners before the camera is read.
		Wait(0.1f);
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
		// The expected size 1 equals fullSize 2 times the rect's height 0.5.
		Assert.Equal(1f, cam.orthographicSize, 3);
	}

	[Fact]
	public void AFactoryEnemyDriftsDownAndGoesWhenItLeavesTheView()
	{
		EnemyPrefab.Create(GameManager.Self.UiOterNode);
		GameObject enemy = Find("UIOterNode/EnemyPrefab");
		Wait(5);
		// This compares to one decimal place: y must round to -0.5 after 5 s.
		Assert.Equal(-0.5f, enemy.transform.position.y, 1);
		Wait(5.2f);
		// Assert.Null checks for a real null reference. The == here uses Unity's comparison, which
		// also holds for a destroyed object.
		Assert.True(enemy == null);
	}
}

public class StageRuleTests : BattleTest
{
	[Fact]
	public void PauseBringsItsOfferWhichContinueTakesAwayAndCloseAsksToQuit()
	{
		PlayerPrefs.SetInt("Prop15", 2);
		Battle(2);
		Wait(8);
		Run("click PauseButton");
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		Assert.Equal("暂停特惠", Text("PropPrefab/Info"));
		// Enemies[1] is read again after the wait; an unchanged position shows that pause freezes
		// movement.
		Vector3 before = Enemies[1].transform.position;
		Wait(1);
		Assert.Equal(before, Enemies[1].transform.position);
		Run("click ContinueButton");
		Assert.Null(Find("PauseTf"));
		Assert.Null(Find("PropPrefab"));
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		Run("click PauseButton");
		Run("click PauseTf/CloseButton");
		// Close on the pause panel asks to quit. That dialog's Continue returns to a running
		// battle.
		Assert.Equal("确定退出游戏吗？", Text("QuitPrefab/Text"));
		Run("click QuitPrefab/ContinueButton");
		Assert.Null(Find("QuitPrefab"));
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
	}

	[Fact]
	public void StageTwoHandsOutTheNoviceGiftBeforeItsFirstWave()
	{
		Battle(2);
		// At 5.1 s, stage 2's gift has paused the battle with its first two enemies already on.
		Wait(5.1f);
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		Assert.Equal(2, Enemies.Count);
		Run("click Prop15Prefab/GetButton");
		// Taking the gift pays 1000 gold and saves Prop15 as 1, then the next offer opens.
		Assert.Equal(1000, PlayerObject.self.Gold);
		Assert.Equal(1, PlayerPrefs.GetInt("Prop15"));
		Assert.Equal("获得骷髅战士", Text("PropPrefab/Info"));
		Run("click PropPrefab/BackButton");
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
	}

	[Fact]
	public void StageOneTutorialFiresThenGivesFiveHundredGold()
	{
		Battle(1);
		// The tutorial is not up at 10.9 s and is up by 11.1 s, in the Teach state.
		Wait(10.9f);
		Assert.Null(Find("TeachPrefab"));
		Wait(0.2f);
		Assert.Equal("按住屏幕开火，左右拖动瞄准", Text("TeachPrefab/Teach1"));
		Assert.Equal(GameState.Teach, BattleMainPrefab.self.gameState);
		Vector3 s = OnScreen(Enemies[0]);
		// A press on the tutorial panel at the enemy's point fires. After 1.5 s the enemy has lost
		// life.
		Run(string.Format(CultureInfo.InvariantCulture, "press TeachPrefab {0:0} {1:0}", s.x, s.y));
		Wait(1.5f);
		Assert.True(Enemies[0].GetLife() < 60);
		Run("drag TeachPrefab 30 0");
		// Run returns the host's reply as text. A handled command gives an empty reply, but after
		// the drag a press on the panel is refused.
		Assert.Equal("TeachPrefab takes no input\n", Run("press TeachPrefab 320 700"));
		Run("click Teach2/CloseButton");
		Assert.Null(Find("TeachPrefab"));
		// Closing the second step pays 500 gold and saves Teach as 1, the flag the other stage 1
		// tests set ahead of time.
		Assert.Equal(500, PlayerObject.self.Gold);
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		Assert.Equal(1, PlayerPrefs.GetInt("Teach"));
	}

	[Fact]
	public void StageOneSwapsToDefenderFourAfterDialogsOneToThreeAndEndsWithFourAndFive()
	{
		PlayerPrefs.SetInt("Teach", 1);
		PlayerObject.self.SetDefenderListById(1, 10);
		Battle(1);
		// After three waves, the mid-battle dialog pauses the fight at 5 s. Three clicks through
		// it swap in hero 4 and resume.
		ClearWaves(3);
		Wait(5);
		Assert.Equal("指挥官：敌人的大部队来了！", Text("DialogPrefab/Left"));
		Assert.Equal(GameState.Pause, BattleMainPrefab.self.gameState);
		for (int i = 0; i < 3; i++) Run("click DialogPrefab");
		Assert.NotNull(Find("Tf/Hero4"));
		Assert.Equal(GameState.Runing, BattleMainPrefab.self.gameState);
		ClearWaves(1);
		Wait(3.1f);
		Assert.Equal("指挥官：干得漂亮，防线守住了！", Text("DialogPrefab/Left"));
		Run("click DialogPrefab");
		Assert.Equal("士兵：下一场战斗也交给我们吧！", Text("DialogPrefab/Right"));
		Run("click DialogPrefab");
		Assert.Equal("获得骷髅战士", Text("PropPrefab/Info"));
		// The closing dialogs lead to the hero 4 offer counting down from 8. When it runs out, the
		// win screen shows Next.
		Assert.Equal("8", Text("PropPrefab/Time"));
		Wait(9);
		Assert.NotNull(Find("BattleOverPrefab/NextButton"));
	}

	[Fact]
	public void StageFourCallsAFreeBombingRunAfterDialogSixAtWaveFour()
	{
		PlayerObject.self.SetDefenderListById(1, 10);
		PlayerObject.self.SetDefenderListById(4, 1);
		Battle(4);
		ClearWaves(3);
		Wait(5);
		// Wave four has three enemies. 6 s later the support dialog opens, and clicking it
		// launches the bombing effect that clears them.
		Assert.Equal(3, Enemies.Count);
		Wait(6);
		Assert.Equal("指挥官：敌人太多了，呼叫空中支援！", Text("DialogPrefab/Left"));
		Run("click DialogPrefab");
		Assert.NotNull(Find("SkillOnePrefab"));
		Wait(0.7f);
		Assert.Empty(Enemies);
		// After the run, skill 1's saved count is 0.
		Assert.Equal(0, PlayerObject.self.GetSkillInfoById(1).Num);
		Wait(3.1f);
		Assert.NotNull(Find("BattleOverPrefab/NextButton"));
	}

	[Fact]
	public void AStageFourBattleLostBeforeDialogSixStaysLost()
	{
		PlayerObject.self.SetDefenderListById(1, 10);
		Battle(4);
		ClearWaves(3);
		Wait(5);
		// After StopLoadEnemy and 7 s, the state is Fail and the support dialog never opened.
		BattleMainPrefab.self.StopLoadEnemy();
		Wait(7);
		Assert.Null(Find("DialogPrefab"));
		Assert.Equal(GameState.Fail, BattleMainPrefab.self.gameState);
	}
}

public class ColumnSwingAndTutorialTests : BattleTest
{
	[Fact]
	public void OuterColumnsOnBothSidesStepInwardFromTheSameDistance()
	{
		EnemyControl ec = Battle(4).EnemyControlTf.GetComponent<EnemyControl>();
		MonsterItem monster = ClientConfigs.Self.CfgMonster.FindItem<MonsterItem>(1);
		// Columns 1 and 8 are used, placed 7 xSpace apart.
		Enemy left = Enemy.Create(monster, ec.transform, Vector3.zero, 1, 1);
		Enemy right = Enemy.Create(monster, ec.transform, new Vector3(7 * ec.xSpace, 0, 0), 1, 8);
		// This waits up to 5 s (150 frames) for the left enemy's first sideways move.
		for (int f = 0; f < 150 && left.transform.localPosition.x == 0; f++) Wait(1f / 30);
		Assert.NotEqual(0, left.transform.localPosition.x);
		// This is a mirror check: if left moved to +d, right must sit at 7 * xSpace - d.
		Assert.Equal(-left.transform.localPosition.x, right.transform.localPosition.x - 7 * ec.xSpace);
	}

	[Fact]
	public void HeroFivesSideGunSwingsBackFromTheAngleItStoppedAt()
	{
		Hero hero = Battle(4, 5).hero;
		// Fire is held from screen point (320, 700) for 1.5 s so the side gun turns.
		Run("press BattleMainPrefab 320 700");
		Wait(1.5f);
		Transform gun = hero.gun[1].transform;
		float stopped = gun.localRotation.eulerAngles.z;
		// Euler angles come back in 0 to 360, so 340 to 359 means -20 to -1 degrees.
		Assert.InRange(stopped, 340, 359);
		Run("release BattleMainPrefab");
		// On release, the tween back must start from the angle the gun stopped at, to one decimal
		// place.
		Assert.Equal(stopped, gun.GetComponent<TweenRotation>().from.z, 1);
	}

	[Fact]
	public void ContinuingStageOneBeforeItsTutorialShowsTheTutorialFourSecondsLater()
	{
		Battle(1);
		// Pause and continue come right after the start; the tutorial then appears between 3.8 s
		// and 4.1 s later.
		Run("click PauseButton");
		Run("click ContinueButton");
		Wait(3.8f);
		Assert.Null(Find("TeachPrefab"));
		Wait(0.3f);
		Assert.NotNull(Find("TeachPrefab"));
	}
}
