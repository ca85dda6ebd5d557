/*
 * Checks the player state of a new game, and checks that the static factories and the resource
 * loader work without a calling scene object.
 */
using System.Linq;
using JsonConfig;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewPlayerStartsOnStageOneWithTheFirstHero()
	{
		// Counts the public ConfigTable fields of ClientConfigs that are non-null, so all nine
		// tables must be loaded.
		Assert.Equal(9, typeof(ClientConfigs).GetFields().Count(f => f.FieldType == typeof(ConfigTable) && f.GetValue(ClientConfigs.Self) != null));
		PlayerObject player = PlayerObject.self;
		Assert.Equal(1, player.CurTollgateId);
		Assert.Equal(new[] { 1 }, player.DefenderList.Select(d => d.ConfigId));
		Assert.Equal(1, player.GetDefenderInfoById(1).Level);
		Assert.Equal(new[] { 0, 0, 0, 0 }, player.StrengthInfoList.Select(s => s.level));
		Assert.Equal(new[] { 0, 0 }, player.SkillList.Select(s => s.Num));
	}

	[Fact]
	public void FactoriesWithNoCallerBuildTheirViewsAndResourcesLoadByPath()
	{
		TollgateItemPrefab item = TollgateItemPrefab.Create(manager.uiOterNode);
		item.Init(2);
		// A new player has not reached stage 2, so only its closed node is active.
		Assert.Equal(new[] { false, false, true }, new[] { item.passNode, item.NOPassNode, item.closedNode }.Select(g => g.activeSelf));
		Assert.NotNull(TollgateGridPrefab.Create(manager.uiOterNode, 1, 4, ClientConfigs.Self.GetAllTollgate()).gridTF);
		Assert.IsType<TextAsset>(GameManager.LoadResources("Config/Prop"));
		GameManager.SystemGCCollect();
		// A missing path returns null and logs a load error, and the log is then cleared.
		Assert.Null(GameManager.LoadResources("Texture/none"));
		Assert.Contains("Load Resourcess error!name:Texture/none", log.ToString());
		log.GetStringBuilder().Clear();
	}
}
