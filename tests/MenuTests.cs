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
		PlayerPrefs.SetInt("Pass" + stage, stage);
		PlayerPrefs.SetString("evaluate" + stage, evaluate);
		PlayerPrefs.SetInt("star" + stage, star);
	}

	[Fact]
	public void StageListShowsClearedCurrentAndLockedStagesAndTabsAfterStageOne()
	{
		Run("click EnterButton");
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
		Assert.NotNull(Find("Stage1/Star3"));
		Assert.Equal("Text_B", Find("Stage2/Grade").GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { true, false, false }, new[] { "Star1", "Star2", "Star3" }.Select(s => Find("Stage2/" + s) != null));
		Assert.NotNull(Find("Stage3/Now"));
		Assert.NotNull(Find("Stage3/Particles_Gate"));
		Assert.Equal(-100, Find("TollgatePrefab/Scroll").transform.localPosition.y);
		Run("click Stage4");
		Assert.NotNull(Find("Stage4/Lock"));
		Assert.Null(Find("TollgateDetailPrafab"));

		Run("click Hard");
		Assert.Equal(EnDifficultType.Type_Elite, TollgatePrefab.self.DType);
		Assert.Equal(new[] { 4, 5, 4 }, TollgatePrefab.self.difficultToggleListSprite.Select(s => s.depth));
		Run("click Stage3");
		Assert.Null(Find("TollgatePrefab"));
		Assert.Equal(EnDifficultType.Type_Elite, TollgateDetailPrafab.self.dType);
		Assert.Equal(3, Find("TollgateDetailPrafab/StageNum").GetComponent<ImageNum>().num);
	}
}
