/*
 * Tests achievement scoring. Each test sets round values through ApplicationPrefs, runs
 * AchievementManager.checkAchievements for either the in-flight site or the end-of-round site, and
 * then reads back tier statuses, the per-group indices in CurrentAchievements and the unlocked
 * cow. GameGui must run first: it opens the game scene and clears the round data, so the
 * achievement message element exists and the counts start from zero.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	// Array positions: 0 Distance 1, 3 without gadgets 1, 6 spend coins 1, 7 stage 1, 8 Distance 2,
	// 9 Distance 3, 36 spend coins 2, 38 stage 2, 39 stage 3.

	/// <summary>The game scene, whose game GUI shows an achievement's name, before a round is scored.</summary>
	static GUIWrapper GameGui()
	{
		// Scene 2 is the game scene. initRoundData resets the round values, so the distance set
		// next is the only progress the check sees.
		TestEnv.Open(2);
		ApplicationPrefs.initRoundData();
		return TestEnv.Find<GUIWrapper>("AchievementMessage");
	}

	[Fact]
	public void InFlightPassedTiersGiveWayToTheNext()
	{
		GameGui();
		// 250 is past the Distance 1 and Distance 2 tiers but short of Distance 3, as the three
		// status asserts below show.
		ApplicationPrefs.RoundDistance = 250f;
		AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.INGAME);
		Assert.Equal(ACHIEVEMENT_STATUS.achieved, ApplicationPrefs.getAchievementValue(0));
		Assert.Equal(ACHIEVEMENT_STATUS.achieved, ApplicationPrefs.getAchievementValue(8));
		Assert.Equal(ACHIEVEMENT_STATUS.notAchieved, ApplicationPrefs.getAchievementValue(9));
		// Group 0 now points at index 9, the first distance tier not yet reached. Groups 3 and 7
		// are checked to show that a distance-only check leaves their indices at 26 and 7.
		Assert.Equal(9, ApplicationPrefs.CurrentAchievements[0]);
		Assert.Equal(26, ApplicationPrefs.CurrentAchievements[3]);
		Assert.Equal(7, ApplicationPrefs.CurrentAchievements[7]);
		// A single check leaves three tiers achieved and not yet exchanged.
		Assert.Equal(3, AchievementManager.getAchievedButNoExchanged());
	}

	[Fact]
	public void AtTheEndEachStagePassedUnlocksACowWithoutAMessage()
	{
		GUIWrapper message = GameGui();
		// Hiding the message first lets the last assert show that the end site does not bring it
		// back.
		message.Visible = false;
		// The round distance equals stage 2's distance, so stages 1 and 2 both count as passed;
		// that unlocks VIKING_COW and moves group 7 on to index 39.
		ApplicationPrefs.RoundDistance = CowData.calculateDistanceByStage(2);
		AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.END);
		Assert.Equal(COW_ID.VIKING_COW, ApplicationPrefs.UnblockedCow);
		Assert.Equal(ACHIEVEMENT_STATUS.achieved, ApplicationPrefs.getAchievementValue(38));
		Assert.Equal(39, ApplicationPrefs.CurrentAchievements[7]);
		Assert.Equal(0, ApplicationPrefs.CurrentAchievements[0]);
		Assert.False(message.Visible);

		// Checking again at the same distance must not change the unlocked cow.
		AchievementManager.checkAchievements(ACHIEVEMENT_CHECK_SITE.END);
		Assert.Equal(COW_ID.VIKING_COW, ApplicationPrefs.UnblockedCow);
	}

	[Fact]
	public void SpendingCoinsCountsAndIsCheckedOnItsOwn()
	{
		// Builds a fresh profile. The Money setter counts a drop as spending: 0 to 100 records
		// nothing, and 100 to 40 records 60.
		TestEnv.Fresh();
		ApplicationPrefs.init();
		ApplicationPrefs.initRoundData();
		ApplicationPrefs.RoundDistance = 100000f;
		ApplicationPrefs.Money = 100;
		Assert.Equal(0, ApplicationPrefs.MoneySpend);
		ApplicationPrefs.Money = 40;
		Assert.Equal(60, ApplicationPrefs.MoneySpend);
		// The 60 spent meets spend coins 1, so group 6 moves on to 36. The 100000 distance leaves
		// group 0 and the cow untouched because only the spending check ran.
		Assert.Equal(36, ApplicationPrefs.CurrentAchievements[6]);
		Assert.Equal(0, ApplicationPrefs.CurrentAchievements[0]);
		Assert.Equal(COW_ID.SIMPLE_COW, ApplicationPrefs.UnblockedCow);
	}
}
