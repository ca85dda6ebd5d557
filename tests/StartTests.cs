using System.Linq;
using JsonConfig;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewPlayerStartsOnStageOneWithTheFirstHero()
	{
		Assert.Equal(9, typeof(PublicConfigs).GetFields().Count(f => f.GetValue(ClientConfigs.Self) != null));
		PlayerObject player = PlayerObject.self;
		Assert.Equal(1, player.CurTollgateId);
		Assert.Equal(new[] { 1 }, player.DefenderList.Select(d => d.ConfigId));
		Assert.Equal(1, player.GetDefenderInfoById(1).Level);
		Assert.Equal(new[] { 0, 0, 0, 0 }, player.StrengthInfoList.Select(s => s.level));
		Assert.Equal(new[] { 0, 0 }, player.SkillList.Select(s => s.Num));
	}
}
