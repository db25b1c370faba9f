/*
 * Tests the StaticData physics helpers, round scoring in ApplicationPrefs, the map's zone cycle
 * and tile choice, bumpers and the camera's opening move. FreeBody builds a single gravity-free
 * body in a fresh world, so one Physics.Step shows exactly what a helper applied. FreeCow opens
 * the game scene and frees the cow's body with a given state.
 */
using UnityEngine;
using Xunit;

public class GameRuleTests
{
	static Rigidbody FreeBody()
	{
		TestEnv.Fresh();
		GameObject go = new GameObject("Body");
		go.AddComponent<BoxCollider>();
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		return rb;
	}

	static Rigidbody CowBody()
	{
		// The cow's first child carries the rigidbody that the tests move and read.
		return CowScript.Instance.childs[0].rigidbody;
	}

	/// <summary>The game scene's cow, set free at a place with a velocity.</summary>
	static Rigidbody FreeCow(Vector3 position, Vector3 velocity)
	{
		TestEnv.Open(2);
		Rigidbody body = CowBody();
		// isKinematic is cleared so the body moves by the velocity set next.
		body.isKinematic = false;
		body.transform.position = position;
		body.velocity = velocity;
		return body;
	}

	[Fact]
	public void MotorPushesInProportionToTheShortfallAndNeverBrakes()
	{
		Rigidbody rb = FreeBody();
		rb.velocity = new Vector3(4f, 0f, 0f);
		// Target speed 10 along +x and a current speed of 4 leave a shortfall of 6; one 0.02 s
		// step adds 0.06, which is an acceleration of 3.
		StaticData.motor(rb, Vector3.right, 10f, 5f, 0f);
		Physics.Step(0.02f);
		Assert.Equal(4f + 3f * 0.02f, rb.velocity.x, 4);
		rb.velocity = new Vector3(12f, -3f, 0f);
		// At 12, already above the target, neither axis changes, including the y of -3.
		StaticData.motor(rb, Vector3.right, 10f, 5f, 0f);
		Physics.Step(0.02f);
		Assert.Equal(new Vector3(12f, -3f, 0f), rb.velocity);
		rb.velocity = new Vector3(4f, 0f, 0f);
		// With direction up and a last argument of 8, the step adds an acceleration of 2.5 on x
		// and 5 on y.
		StaticData.motor(rb, Vector3.up, 10f, 5f, 8f);
		Physics.Step(0.02f);
		Assert.Equal(4f + 2.5f * 0.02f, rb.velocity.x, 4);
		Assert.Equal(5f * 0.02f, rb.velocity.y, 4);
	}

	[Fact]
	public void FrictionerSlowsOnlyFallingInYBothAxesInXYAndNeverAKinematicBody()
	{
		Rigidbody rb = FreeBody();
		rb.velocity = new Vector3(10f, -10f, 0f);
		// With arguments 8 and 100, the falling y of -10 becomes -8.4. A rising y of +10 is left
		// alone in Y mode, and XY mode scales both axes from 10 to 8.4.
		StaticData.frictioner(rb, FRICTIONMODE.Y, 8f, 100f);
		Assert.Equal(new Vector3(10f, -8.4f, 0f), rb.velocity);
		rb.velocity = new Vector3(10f, 10f, 0f);
		StaticData.frictioner(rb, FRICTIONMODE.Y, 8f, 100f);
		Assert.Equal(new Vector3(10f, 10f, 0f), rb.velocity);
		StaticData.frictioner(rb, FRICTIONMODE.XY, 8f, 100f);
		Assert.Equal(new Vector3(8.4f, 8.4f, 0f), rb.velocity);
		// NONE mode and a kinematic body both leave the velocity at 8.4, 8.4.
		StaticData.frictioner(rb, FRICTIONMODE.NONE, 8f, 100f);
		rb.isKinematic = true;
		StaticData.frictioner(rb, FRICTIONMODE.XY, 8f, 100f);
		rb.isKinematic = false;
		Assert.Equal(new Vector3(8.4f, 8.4f, 0f), rb.velocity);
	}

	[Fact]
	public void StabilizerTurnsABodyBackUprightAndDampsItsSpin()
	{
		Rigidbody rb = FreeBody();
		// A +30° tilt about z gets negative z spin after one step and -30° gets positive spin, so
		// the torque turns the body back upright. With no tilt, a spin of 5 drops to 4.5 or less.
		rb.transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
		StaticData.stabilizer(rb);
		Physics.Step(0.02f);
		Assert.True(rb.angularVelocity.z < 0f);
		rb.transform.rotation = Quaternion.AngleAxis(-30f, Vector3.forward);
		rb.angularVelocity = Vector3.zero;
		StaticData.stabilizer(rb);
		Physics.Step(0.02f);
		Assert.True(rb.angularVelocity.z > 0f);
		rb.transform.rotation = Quaternion.identity;
		rb.angularVelocity = new Vector3(0f, 0f, 5f);
		StaticData.stabilizer(rb);
		Physics.Step(0.02f);
		Assert.InRange(rb.angularVelocity.z, 0f, 4.5f);
	}

	[Fact]
	public void PredictCowPositionFollowsTheBallisticPathToAnX()
	{
		Rigidbody body = FreeCow(new Vector3(0f, 5f, 0f), new Vector3(10f, 5f, 0f));
		Vector3 direction;
		// From (0, 5) with velocity (10, 5), x = 20 is reached after 2 s. The y value is 5 + 5·2 −
		// 0.5·9.81·4 = -4.62, and direction is the displacement, (20, 10 − 19.62). With gravity
		// off, y is 5 + 10 = 15. At zero velocity the current position and a zero direction come
		// back.
		Vector3 at = StaticData.predictCowPosition(20f, out direction, true);
		Assert.Equal(new Vector3(20f, 5f - 9.62f, 0f), at);
		Assert.Equal(new Vector3(20f, 10f - 19.62f, 0f), direction);
		Assert.Equal(new Vector3(20f, 15f, 0f), StaticData.predictCowPosition(20f, out direction, false));
		body.velocity = Vector3.zero;
		Assert.Equal(new Vector3(0f, 5f, 0f), StaticData.predictCowPosition(20f, out direction, true));
		Assert.Equal(Vector3.zero, direction);
	}

	[Fact]
	public void ScoreKeepsTheRoundsBestsAndUpdateStatsFoldsThemIntoTheProfile()
	{
		TestEnv.Open(2);
		// The wait moves the clock past zero before initRoundData runs.
		TestEnv.Do("wait 0.2");
		ApplicationPrefs.initRoundData();
		Assert.True(ApplicationPrefs.RoundTime > Time.time);
		// procScore keeps the largest |x| as the distance, so -8 beats 5 and 3, and the largest y
		// as the height, 6.
		ApplicationPrefs.procScore(new Vector3(5f, 2f, 0f));
		ApplicationPrefs.procScore(new Vector3(-8f, 1f, 0f));
		ApplicationPrefs.procScore(new Vector3(3f, 6f, 0f));
		Assert.Equal(8f, ApplicationPrefs.RoundDistance);
		Assert.Equal(6f, ApplicationPrefs.RoundHeight);
		Assert.Equal(0f, ApplicationPrefs.RoundTime, 3);

		// updateStats copies the round's bests and totals into the profile and returns false here
		// because no level was gained. The upright cow counts as a stand round.
		Assert.False(ApplicationPrefs.updateStats());
		Assert.Equal(8f, ApplicationPrefs.MaxDistanceInOneRound);
		Assert.Equal(6f, ApplicationPrefs.MaxHeightInOneRound);
		Assert.Equal(1, ApplicationPrefs.TotalRounds);
		Assert.Equal(1, ApplicationPrefs.TotalStandRounds);

		ApplicationPrefs.initRoundData();
		// The total is 10 short of level 1, so a 25 round crosses it and updateStats returns true.
		// The cow tilted 45° is not counted as standing, so TotalStandRounds stays 1.
		ApplicationPrefs.TotalDistance = CowData.calculateDistance(1) - 10f;
		ApplicationPrefs.RoundDistance = 25f;
		CowBody().transform.rotation = Quaternion.AngleAxis(45f, Vector3.forward);
		Assert.True(ApplicationPrefs.updateStats());
		Assert.Equal(1, ApplicationPrefs.Level);
		Assert.Equal(25f, ApplicationPrefs.MaxDistanceInOneRound);
		Assert.Equal(25f, ApplicationPrefs.MaxDistanceWithoutGadgetsInOneRound);
		Assert.Equal(1, ApplicationPrefs.TotalStandRounds);
	}

	[Fact]
	public void TheMapCyclesItsZonesWithTransitionsAndPicksTilesByPosition()
	{
		TestEnv.Open(2);
		LayerManagerScript lm = TestEnv.Find<LayerManagerScript>("MapLayer");
		MapLayerControllerScript map = lm.GetComponent<MapLayerControllerScript>();
		DistanceZone[] zones = map.distanceZoneWithTransitions;
		// Each zone's distance is where the next one begins: Farm runs up to 420, and the 20-wide
		// transition Farm2Forest runs up to 440. Farm comes back at index 8.
		Assert.Equal(96, zones.Length);
		Assert.Equal(TileZoneName.Farm, zones[0].name);
		Assert.Equal(420f, zones[0].distance);
		Assert.Equal(TileZoneName.Farm2Forest, zones[1].name);
		Assert.Equal(440f, zones[1].distance);
		Assert.Equal(TileZoneName.ForestFromFarm, zones[2].name);
		Assert.Equal(560f, zones[2].distance);
		Assert.Equal(TileZoneName.City, zones[4].name);
		Assert.Equal(TileZoneName.City2Forest, zones[5].name);
		Assert.Equal(TileZoneName.Forest2Farm, zones[7].name);
		Assert.Equal(TileZoneName.Farm, zones[8].name);

		LayerControllerInterface tiles = lm.layerController;
		// Within a zone, the variant follows the 20-wide tile index modulo 3: 0 gives variant 1,
		// 20 gives 2, 60 (index 3) gives 1 again, and -20 (index -1) gives 3. The zone edges at
		// 420 and 440 switch to the transition tile and then the next zone.
		Assert.Equal("Farm_1(Clone)", tiles.iniPos(0f, lm).gameObject.name);
		Assert.Equal("Farm_2(Clone)", tiles.iniPos(20f, lm).gameObject.name);
		Assert.Equal("Farm_1(Clone)", tiles.iniPos(60f, lm).gameObject.name);
		Assert.Equal("Farm_3(Clone)", tiles.iniPos(-20f, lm).gameObject.name);
		Assert.Equal("Farm2Forest_1(Clone)", tiles.iniPos(420f, lm).gameObject.name);
		Assert.Equal("ForestFromFarm_1(Clone)", tiles.iniPos(440f, lm).gameObject.name);
		CowBody().transform.position = new Vector3(0f, 60f, 0f);
		// With the cow at height 60, iniPos returns null and no map tile is made.
		Assert.Null(tiles.iniPos(0f, lm));
	}

	[Fact]
	public void LayersKeepTilesOnlyAtWholeTilePositionsInsideTheirSpan()
	{
		TestEnv.Open(2);
		LayerManagerScript map = TestEnv.Find<LayerManagerScript>("MapLayer");
		LayerManagerScript bumpers = TestEnv.Find<LayerManagerScript>("BumperLayer");
		// Over eight half-second waits, map tiles must sit on multiples of 20 within the layer's
		// current span. Bumper tiles other than the sky bumper must all lie beyond x = 30.
		TestEnv.Throw();
		int bumperTiles = 0;
		for (int i = 0; i < 8; i++)
		{
			TestEnv.Do("wait 0.5");
			foreach (Transform t in map.transform.children)
			{
				Assert.Equal(0f, t.localPosition.x % 20f, 3);
				Assert.InRange(t.localPosition.x, map.currentLayerMin.x, map.currentLayerMax.x);
			}
			foreach (Transform t in bumpers.transform.children)
				if (t.gameObject.name != "SkyBumper(Clone)")
				{
					Assert.True(t.localPosition.x > 30f);
					bumperTiles++;
				}
		}
		Assert.True(bumperTiles > 0);
		Assert.True(CowScript.Position.x > 60f);
		// Once the cow is past 60, no map tile remains behind x = 20, so tiles behind the cow are
		// dropped.
		Assert.DoesNotContain(map.transform.children, t => t.localPosition.x < 20f);
	}

	[Fact]
	public void ABumperKicksTheCowUpAndForwardOnce()
	{
		Rigidbody body = FreeCow(new Vector3(50f, 10f, 0f), new Vector3(5f, -4f, 0f));
		Transform prefab = TestEnv.Find<BumperLayerControllerScript>("BumperLayer").tileListPrefab[0];
		Transform bumper = Object.Instantiate(prefab) as Transform;
		// A bumper placed on the cow sets x to the kick's x. y lands within 0.5 below the kick's
		// y, the loss from gravity during the wait.
		bumper.position = body.position;
		TestEnv.Do("wait 0.04");
		Vector2 kick = StageUpgradeData.getBumperImpulse();
		Assert.Equal(kick.x, body.velocity.x, 1);
		Assert.InRange(body.velocity.y, kick.y - 0.5f, kick.y);

		// Leaving and coming back to the same bumper does not kick again: y keeps falling below
		// -4.
		body.transform.position = new Vector3(50f, 30f, 0f);
		TestEnv.Do("wait 0.04");
		body.transform.position = bumper.position;
		body.velocity = new Vector3(5f, -4f, 0f);
		TestEnv.Do("wait 0.04");
		Assert.True(body.velocity.y < -4f);

		Transform second = Object.Instantiate(prefab) as Transform;
		body.transform.position = second.position = new Vector3(90f, 10f, 0f);
		// A new bumper does not slow a cow that is already faster than the kick on both axes; y
		// only loses up to 1 to gravity.
		body.velocity = new Vector3(kick.x + 8f, kick.y + 5f, 0f);
		TestEnv.Do("wait 0.04");
		Assert.Equal(kick.x + 8f, body.velocity.x, 1);
		Assert.InRange(body.velocity.y, kick.y + 4f, kick.y + 5f);
	}

	[Fact]
	public void TheCameraEasesInAndOutFromItsStartToTheDragPosition()
	{
		TestEnv.Open(2);
		// At 0.42 s the camera is 1/8 of the way from its start to the drag position, and fov is
		// 13 + 22·0.125 = 15.75. At 1.42 s it is 7/8 of the way, so the ease is symmetric.
		Vector3 from = GameData.CAMERA_INITIAL_PLANE_POSITION, to = GameData.CAMERA_DRAG_PLANE_POSITION;
		TestEnv.Do("wait 0.42");
		Assert.True((Vector3.Lerp(from, to, 0.125f) - Camera.main.transform.position).magnitude < 0.001f);
		Assert.Equal(13f + 22f * 0.125f, Camera.main.fov, 3);
		TestEnv.Do("wait 1");
		Assert.True((Vector3.Lerp(from, to, 0.875f) - Camera.main.transform.position).magnitude < 0.001f);
	}
}
