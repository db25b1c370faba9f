/*
 * Plays rounds in the game scene through TestEnv. Throw launches the cow, with a default drag
 * unless one is given, and UntilLanded runs until the flight ends. The tests cover the camera's
 * opening move, the limits on a throw, the camera following the cow, the stats screen and its
 * buttons, gadget use, an in-flight achievement and the effect of upgrades.
 */
using System;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void ARoundStartsWithTheCameraMovingInAndTheGadgetsOffUntilTheThrow()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		ApplicationPrefs.addItem(ItemCategory.PARACHUTE);
		ApplicationPrefs.addItem(ItemCategory.PARACHUTE);
		TestEnv.Open(2, true);
		// The camera starts far back, below z = -40. Gadget counts show, but no gadget button is
		// drawn, and a drag made before the camera arrives does not launch.
		Assert.True(Camera.main.transform.position.z < -40f);
		string screen = TestEnv.Do("show");
		Assert.Contains("gui PARACHUTECount \"x2\"", screen);
		Assert.Contains("gui SPRINGCount \"x0\"", screen);
		Assert.DoesNotContain("gui PARACHUTE [", screen);
		Assert.Equal(COWSTAT.READY_TO_LAUNCH, CowScript.Stat);
		TestEnv.Do("drag 512 201 900 600 0.15");
		Assert.Equal(COWSTAT.READY_TO_LAUNCH, CowScript.Stat);

		TestEnv.Do("wait 2");
		Assert.Equal(GameData.CAMERA_DRAG_PLANE_POSITION, Camera.main.transform.position);
		Assert.Equal(35f, Camera.main.fov);
		// After 2 s the camera sits at the drag position with fov 35, and the same drag launches.
		// A stocked parachute button is then touchable, and the empty spring button is shown but
		// not touchable.
		TestEnv.Do("drag 512 201 900 600 0.15");
		Assert.Equal(COWSTAT.FLYING, CowScript.Stat);
		Assert.Contains("gui PARACHUTE [parachute_0] (x:89 y:22 w:96 h:96) touchable", TestEnv.Do("show"));
		Assert.Contains("gui SPRING [spring_0]", TestEnv.Do("show"));
		Assert.DoesNotContain("gui SPRING [spring_0] (x:689 y:22 w:96 h:96) touchable", TestEnv.Do("show"));
	}

	[Fact]
	public void AThrowGoesAtTheDragSpeedUpToTheCapAndAWeakOneIsRefused()
	{
		TestEnv.Open(2);
		Vector3 start = CowScript.Position;
		// A drag of 28 by 14 px over 0.5 s is too weak: the fail sound plays and the cow stays
		// where it started.
		TestEnv.Throw("drag 512 201 540 215 0.5");
		Assert.Contains("sound: Main Camera fail", TestEnv.Do("show"));
		Assert.Equal(COWSTAT.READY_TO_LAUNCH, CowScript.Stat);
		Assert.Equal(start, CowScript.Position);

		// A body off the cow's layer in front of the cow is not grabbed.
		GameObject crate = new GameObject("Crate");
		crate.transform.position = new Vector3(0f, 1.8f, -8f);
		crate.AddComponent<BoxCollider>();
		crate.AddComponent<Rigidbody>().isKinematic = true;
		// Even with the crate in front, this drag launches at a speed between 13 and 25. The
		// default throw reaches at least 40, capped at VelMaxImpulse plus a small tolerance.
		TestEnv.Do("drag 512 201 762 301 0.2");
		Assert.Equal(COWSTAT.FLYING, CowScript.Stat);
		Assert.InRange(ApplicationPrefs.RoundVelocity, 13f, 25f);
		Assert.Contains("sound: Cow moo", TestEnv.Do("show"));

		TestEnv.Open(2);
		TestEnv.Throw();
		Assert.InRange(ApplicationPrefs.RoundVelocity, 40f, CowData.VelMaxImpulse + 0.05f);
	}

	[Fact]
	public void ABackwardThrowKeepsOnlyItsUpwardPart()
	{
		TestEnv.Open(2);
		// A mostly backward drag with a small upward part is refused. A drag 82 px back and 299 px
		// up launches with x at 0 and a strong upward y.
		TestEnv.Throw("drag 512 201 300 230 0.2");
		Assert.Equal(COWSTAT.READY_TO_LAUNCH, CowScript.Stat);
		TestEnv.Do("drag 512 201 430 500 0.15");
		Assert.Equal(COWSTAT.FLYING, CowScript.Stat);
		Assert.Equal(0f, CowScript.Velocity.x, 2);
		Assert.True(CowScript.Velocity.y > 10f);
	}

	[Fact]
	public void TheFlightIsCountedFollowedAndEndsOnTheStatsWhenTheCowStops()
	{
		TestEnv.Open(2);
		TestEnv.Throw("drag 512 201 800 450 0.2");
		TestEnv.Do("wait 1");
		// During the flight the camera stays within 5 in x of the cow. On the first round the
		// round distance equals the total distance.
		Assert.InRange(Camera.main.transform.position.x - CowScript.Position.x, -5f, 5f);
		Assert.True(ApplicationPrefs.RoundHeight > 5f);
		TestEnv.UntilLanded();
		float distance = ApplicationPrefs.RoundDistance;
		Assert.True(distance > 50f);
		Assert.True(ApplicationPrefs.MaxTimeFlyingInOneRound > 2f);
		Assert.Equal(distance, ApplicationPrefs.TotalDistance);
		Assert.Equal(1, ApplicationPrefs.TotalRounds);
		Assert.Contains(TestEnv.Find<Transform>("MapLayer").children, t => t.gameObject.name.StartsWith("Farm_") && t.position.x > 40f);

		// About 7 s after landing, the stats show the crash sound, the distance rounded to whole
		// metres, the coins earned and the total, level 0, and the metres reached toward level 1's
		// start.
		string screen = TestEnv.Do("wait 7", "show");
		Assert.Contains("sound: Cow crash", screen);
		Assert.Contains("gui RoundDistance \"" + distance.ToString("F0") + "m\"", screen);
		int coins = ApplicationPrefs.RoundMoney;
		Assert.True(coins > 0);
		Assert.Equal(coins, ApplicationPrefs.Money);
		Assert.Contains("gui RoundMoney \"+" + coins + "\"", screen);
		Assert.Contains("gui TotalMoney \"" + coins + "\"", screen);
		Assert.Contains("gui Level \"Level 0\"", screen);
		Assert.Contains("gui TotalMeters \"" + distance.ToString("F0") + "/" + CowData.calculateDistance(1) + "\"", screen);
		Assert.Contains("gui FPS \"Time = ", screen);
	}

	[Fact]
	public void OnTheStatsPlayStartsANewRoundInPlaceAndTheOtherButtonsLeave()
	{
		TestEnv.Open(2);
		// In yard mode the distance ends in "y". Play on the stats restarts scene 2 in place with
		// the round reset.
		Localize.metric = METRIC.yard;
		TestEnv.Throw("drag 512 201 762 301 0.2");
		TestEnv.UntilLanded();
		Assert.Matches("gui RoundDistance \"\\d+y\"", TestEnv.Do("wait 0.1", "show"));
		TestEnv.Do("wait 0.5", "tap Play", "wait 0.1");
		Assert.Equal(new[] { 2 }, Engine.OpenScenes);
		Assert.Equal(COWSTAT.READY_TO_LAUNCH, CowScript.Stat);
		Assert.Equal(0f, ApplicationPrefs.RoundDistance);
		Assert.Contains("gui PARACHUTECount", TestEnv.Do("show"));
		TestEnv.Throw("drag 512 201 762 301 0.2");
		Assert.Equal(COWSTAT.FLYING, CowScript.Stat);
		TestEnv.UntilLanded();
		Assert.Equal(2, ApplicationPrefs.TotalRounds);

		TestEnv.Do("wait 0.5", "tap Shop");
		Assert.Equal(SHOP_GUI.gadgets, ShopData.shopGUI);
		Assert.Equal(new[] { 5 }, Engine.OpenScenes);
		// The last way out is Escape to scene 0. shopGUI still holds the achievements tab set by
		// the earlier tap.
		foreach (string leave in new[] { "tap Achievements", "key Escape" })
		{
			TestEnv.Open(2, true);
			TestEnv.Throw("drag 512 201 762 301 0.2");
			TestEnv.UntilLanded();
			TestEnv.Do("wait 0.5", leave);
		}
		Assert.Equal(SHOP_GUI.achievements, ShopData.shopGUI);
		Assert.Equal(new[] { 0 }, Engine.OpenScenes);
	}

	[Fact]
	public void AGadgetAttachesToTheCowActsForItsDurationThenFallsAwayAndTheCountDrops()
	{
		TestEnv.Fresh();
		ApplicationPrefs.init();
		// One rocket is in stock. Tapping it joins an UpRocket to the cow's body at the BODYUP
		// dummy with the body's velocity, and hides the other gadget buttons while it acts.
		ApplicationPrefs.addItem(ItemCategory.IMPULSE90);
		TestEnv.Open(2, true);
		TestEnv.Throw("drag 512 201 762 301 0.2");
		TestEnv.Do("wait 0.3");
		float before = CowScript.Velocity.y;
		string screen = TestEnv.Do("tap IMPULSE90", "show");
		RocketScript rocket = TestEnv.Find<RocketScript>("UpRocket(Clone)");
		Joint joint = rocket.GetComponent<Joint>();
		Rigidbody body = CowScript.Instance.childs[0].rigidbody;
		Assert.True(joint.connectedBody == body);
		Assert.True((rocket.itemDummy.position - CowScript.Instance.dummies[(int)COWDUMMY.BODYUP].position).magnitude < 0.05f);
		Assert.Equal(body.velocity, rocket.rigidbody.velocity);
		Assert.Contains("gui IMPULSE90Count \"x0\"", screen);
		Assert.DoesNotContain("gui PARACHUTE [", screen);
		Assert.True(CowScript.Velocity.y > before);
		Assert.True(ApplicationPrefs.RoundLastUsedItemDistance < ApplicationPrefs.RoundDistance - 1f);

		// After 2.1 s the joint is gone, the buttons return and the rocket drifts away. The
		// profile still holds 1 rocket; only the round's display shows x0.
		screen = TestEnv.Do("wait 2.1", "show");
		Assert.True(rocket.GetComponent<Joint>() == null);
		Assert.Contains("gui PARACHUTE [", screen);
		Assert.DoesNotContain("gui IMPULSE90 [impulse90_0] (x:389 y:22 w:96 h:96) touchable", screen);
		float gap = (rocket.transform.position - CowScript.Position).magnitude;
		TestEnv.Do("wait 0.5");
		Assert.True((rocket.transform.position - CowScript.Position).magnitude > gap);
		Assert.Equal(1, ApplicationPrefs.getItemAmount(ItemCategory.IMPULSE90));
	}

	[Fact]
	public void AnAchievementReachedInFlightShowsItsNameWithTheCoinSound()
	{
		TestEnv.Open(2);
		TestEnv.Throw("drag 512 201 900 600 0.15");
		string screen = "";
		// Checks every 0.25 s for up to 5 s until the message appears. After Distance 1, group 0
		// points at index 8.
		for (int i = 0; i < 20 && !screen.Contains("AchievementMessage"); i++) screen = TestEnv.Do("wait 0.25", "show");
		Assert.Contains("gui AchievementMessage \"Far flyer 1\"", screen);
		Assert.Contains("sound: Main Camera coin", screen);
		Assert.Equal(8, ApplicationPrefs.CurrentAchievements[0]);
	}

	[Fact]
	public void UpgradesRaiseTheLaunchCapTheBumpersAndTheCoins()
	{
		TestEnv.Open(2);
		// With every upgrade at level 5 the bumper spacing shrinks and the default throw is more
		// than 10 faster. Coins are floor(distance / money value); for example, 250 with a value
		// of 20 gives 12.
		float spacing = TestEnv.Find<BumperLayerControllerScript>("BumperLayer").tileSize;
		TestEnv.Throw();
		float speed = ApplicationPrefs.RoundVelocity;
		ApplicationPrefs.LaunchUpgrade = ApplicationPrefs.BumperUpgrade = ApplicationPrefs.MoneyLuckyUpgrade = 5;
		TestEnv.Open(2, true);
		Assert.True(TestEnv.Find<BumperLayerControllerScript>("BumperLayer").tileSize < spacing);
		TestEnv.Throw();
		Assert.True(ApplicationPrefs.RoundVelocity > speed + 10f);
		TestEnv.UntilLanded();
		Assert.Equal((int)Math.Floor(ApplicationPrefs.RoundDistance / StageUpgradeData.getMoneyLuckyValue()), ApplicationPrefs.RoundMoney);
	}
}
