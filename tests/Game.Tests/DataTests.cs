/*
 * Checks fixed game data. Every MESSAGE value needs non-blank text in English and Spanish, and the
 * format placeholders must take their arguments. The level and start-distance functions must
 * invert each other, and each stage-upgrade table needs six levels, with the top level improving
 * every derived value.
 */
using System;
using Xunit;

public class DataTests
{
	[Fact]
	public void EveryMessageHasItsTextInBothLanguagesWithThePlaceholdersFilled()
	{
		TestEnv.Fresh();
		// Localize.language is static. This test leaves it set to English at the end.
		foreach (LANGUAGE language in new[] { LANGUAGE.English, LANGUAGE.Spanish })
		{
			Localize.language = language;
			foreach (MESSAGE m in Enum.GetValues(typeof(MESSAGE)))
				Assert.False(string.IsNullOrWhiteSpace(Messages.localize(m)), m + " " + language);
		}
		Localize.language = LANGUAGE.Spanish;
		Assert.Equal("Sí", Messages.localize(MESSAGE.YES));
		// SHOP_NEED_LEVEL takes the level as {0}, and the distance descriptions take the unit
		// suffix, for example "m" or "y".
		Assert.Equal("nivel 3", string.Format(Messages.localize(MESSAGE.SHOP_NEED_LEVEL), 3));
		Assert.Equal("Vuela 100m en una ronda", string.Format(Messages.localize(MESSAGE.ACHIEVE_DISTANCE_1_DESC), "m"));
		Localize.language = LANGUAGE.English;
		Assert.Equal("Fly 200y after your last gadget", string.Format(Messages.localize(MESSAGE.ACHIEVE_ADVANCE_WITHOUT_GADGETS_1_DESC), "y"));
	}

	[Fact]
	public void LevelAndLevelStartDistanceAreInverses()
	{
		// Level 0 starts at distance 0.
		Assert.Equal(0f, CowData.calculateDistance(0));
		for (int level = 0; level < 40; level++)
		{
			float start = CowData.calculateDistance(level);
			// For levels 0 to 39 the start distances rise strictly. Both a level's start and a
			// point 0.5 before the next start map back to that level, so a level covers the range
			// from its start up to the next one.
			Assert.True(CowData.calculateDistance(level + 1) > start);
			Assert.Equal(level, CowData.calculateLevel(start));
			Assert.Equal(level, CowData.calculateLevel(CowData.calculateDistance(level + 1) - 0.5f));
		}
	}

	[Fact]
	public void EachStageUpgradeHasSixLevelsAndAHigherLevelHelps()
	{
		// Reads upgrade levels from a fresh profile so the baseline values come from the first
		// table entries.
		TestEnv.Fresh();
		ApplicationPrefs.init();
		Assert.Equal(6, StageUpgradeData.launchUpgradeInfo.Length);
		Assert.Equal(6, StageUpgradeData.bumperUpgradeInfo.Length);
		Assert.Equal(6, StageUpgradeData.moneyLuckyUpgradeInfo.Length);
		float launch = StageUpgradeData.getLaunchVelocity(), density = StageUpgradeData.getBumperDensity();
		float kick = StageUpgradeData.getBumperImpulse().y, meters = StageUpgradeData.getMoneyLuckyValue();
		// Level 5 is the last entry of each six-entry table. Launch velocity and bumper kick must
		// rise there, and bumper density and the money value must fall; RoundTests shows coins as
		// floor(distance / money value), so a smaller value pays more coins.
		ApplicationPrefs.LaunchUpgrade = ApplicationPrefs.BumperUpgrade = ApplicationPrefs.MoneyLuckyUpgrade = 5;
		Assert.True(StageUpgradeData.getLaunchVelocity() > launch);
		Assert.True(StageUpgradeData.getBumperDensity() < density);
		Assert.True(StageUpgradeData.getBumperImpulse().y > kick);
		Assert.True(StageUpgradeData.getMoneyLuckyValue() < meters);
	}
}
