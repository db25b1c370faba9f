// Stand-in for the Unity player: scene 2, the game. The cow stands at the origin, around screen point
// (512, 201) once the camera has moved in; the floor's top is y = 0; zone tiles scroll behind, bumpers
// on the cow's plane. The gadget buttons are named after their ItemCategory.
using UnityEngine;

static partial class Scenes
{
	static void Game()
	{
		Camera cam = MainCamera(GameData.CAMERA_DRAG_PLANE_POSITION, 35f);
		GameObject camObject = cam.gameObject;
		camObject.AddComponent<AudioSource>();
		CameraScript cs = camObject.AddComponent<CameraScript>();
		cs.furthestCameraZ = -60f;
		cs.maxVelOffset = 36f;
		cs.maxOffset = 4f;
		cs.aproxOffset = 0.05f;
		cs.fail = Clip("fail", 0.8f);
		cs.coin = Clip("coin", 0.6f);
		cs.background = Obj("Background", null, 0f, 0f, 80f).transform;

		GameObject floor = Obj("Floor", camObject.transform);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		BoxCollider floorBox = floor.AddComponent<BoxCollider>();
		floorBox.size = new Vector3(4000f, 1f, 10f);
		FloorScript fs = floor.AddComponent<FloorScript>();
		fs.groundMaterial = floorBox.material = new PhysicMaterial { name = "ground", dynamicFriction = 0.3f, bounciness = 0.3f };
		fs.lowFrictionMaterial = new PhysicMaterial { name = "low friction", dynamicFriction = 0.05f };

		// Each COW_ID key under Cows/ gets its own asset, but every one is built from the same Cow
		// body, so all cows share one shape and mass in this stub.
		for (int i = 0; i < CowData.NumCows; i++) Resources.assets["Cows/" + (COW_ID)i] = Asset(Cow("Cow")).gameObject;
		CowScript cow = Cow("Cow");
		GameObject drag = Obj("DragPoint", null);
		Rigidbody dragBody = drag.AddComponent<Rigidbody>();
		dragBody.isKinematic = true;
		dragBody.useGravity = false;
		cow.dragPoint = drag.AddComponent<HingeJoint>();

		MapLayer(cam);
		BumperLayer(cam);

		GameObject fps = Obj("FPS", null, 0.01f, 0.97f, 0f);
		fps.AddComponent<GUIText>().font = font;
		fps.AddComponent<FpsScript>();

		cs.GUIStats = Asset(StatsGui());
		cs.GUIGame = Asset(GameGui());
		GameObject gui = (Object.Instantiate(cs.GUIGame) as GUIManager).gameObject;
		gui.name = "GUIGame";
	}

	static CowScript Cow(string name)
	{
		GameObject root = Obj(name, null);
		CowScript cow = root.AddComponent<CowScript>();
		// AnimationClip.minLength is a stub field. In Unity a clip's length comes from its curves
		// and cannot be set.
		root.AddComponent<Animation>().clip = new AnimationClip { name = "Idle", minLength = 1f };
		GameObject body = Obj("Body", root.transform, 0f, 0.61f, 0f);
		// Unity reads layer names from the project's settings and gives -1 for a name that is not
		// defined. Here "cow" resolves only because Program.Start registers it as layer 8.
		body.layer = LayerMask.NameToLayer("cow");
		Vector3 size = new Vector3(2f, 1.2f, 1f);
		BoxCollider box = body.AddComponent<BoxCollider>();
		box.size = size;
		box.material = new PhysicMaterial { name = "cow", dynamicFriction = 0.3f, bounciness = 0.3f };
		// Unity's MeshRenderer has no meshSize; it takes its bounds from the mesh of a MeshFilter.
		// This stub sets the size directly on the renderer.
		body.AddComponent<MeshRenderer>().meshSize = size;
		Rigidbody rb = body.AddComponent<Rigidbody>();
		rb.mass = 50f;
		// Unity's Rigidbody has no freezeZ. There the Z position is locked through constraints
		// with RigidbodyConstraints.FreezePositionZ, while this stub uses a flag.
		rb.freezeZ = true;
		cow.childs = new[] { body.AddComponent<CowElementScript>() };
		cow.dummies = new[] {
			Obj("BodyUp", body.transform, 0f, 0.6f).transform, Obj("Head", body.transform, 1f, 0.3f).transform,
			Obj("BodyDown", body.transform, 0f, -0.6f).transform, Obj("Tail", body.transform, -1f, 0.3f).transform };
		cow.verticalElement = Obj("Vertical", body.transform).transform;
		cow.shadow = Obj("Shadow", root.transform).transform;
		cow.audioSource = root.AddComponent<AudioSource>();
		cow.moo = new[] { Clip("moo1", 1.2f), Clip("moo2", 1.5f) };
		cow.crash = new[] { Clip("crash1", 0.5f), Clip("crash2", 0.5f) };
		cow.faceAnimator = Obj("Face", body.transform, 1f, 0.3f, -0.5f).AddComponent<Animation>();
		foreach (string clip in new[] { "FaceGrab", "FaceIdle", "FaceImpact" }) cow.faceAnimator.AddClip(new AnimationClip { minLength = 0.5f }, clip);
		cow.launchEffect = Obj("Trail", body.transform).AddComponent<TrailRenderer>();
		return cow;
	}

	static Transform Tile(string name, Vector3 size)
	{
		GameObject go = Obj(name, null);
		go.AddComponent<MeshRenderer>().meshSize = size;
		return go.transform;
	}

	static void MapLayer(Camera cam)
	{
		GameObject layer = Obj("MapLayer", null, 0f, 0f, 10f);
		LayerManagerScript lm = layer.AddComponent<LayerManagerScript>();
		lm.layerCamera = cam;
		lm.xMin = -1000f;
		lm.xMax = 1000000f;
		MapLayerControllerScript map = layer.AddComponent<MapLayerControllerScript>();
		Vector3 size = new Vector3(20f, 12f, 1f);
		map.tileRefInstance = Tile("TileRef", size);
		map.tileRefInstance.parent = layer.transform;
		map.tileZones = new TileZone[8];
		for (int z = 0; z < 8; z++)
		{
			TileZoneName zone = (TileZoneName)z;
			map.tileZones[z] = new TileZone { name = zone, tileList = new Transform[z % 2 == 0 ? 3 : 1] };
			for (int t = 0; t < map.tileZones[z].tileList.Length; t++) map.tileZones[z].tileList[t] = Asset(Tile(zone + "_" + (t + 1), size));
		}
	}

	static void BumperLayer(Camera cam)
	{
		GameObject layer = Obj("BumperLayer", null, 0f, 2f, 0f);
		LayerManagerScript lm = layer.AddComponent<LayerManagerScript>();
		lm.layerCamera = cam;
		lm.xMin = 30f;
		lm.xMax = 1000000f;
		lm.checkHeight = true;
		BumperLayerControllerScript bl = layer.AddComponent<BumperLayerControllerScript>();
		bl.minHeight = 0;
		bl.maxHeight = 60;
		bl.luckyValue = 5f;
		Transform bumper = Tile("Bumper", new Vector3(4f, 4f, 4f));
		BoxCollider box = bumper.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(4f, 4f, 4f);
		box.isTrigger = true;
		bumper.gameObject.AddComponent<BumperScript>();
		Transform sky = Tile("SkyBumper", new Vector3(4f, 4f, 4f));
		BumperSkyScript bs = sky.gameObject.AddComponent<BumperSkyScript>();
		bs.acc = 15f;
		bs.duration = 1.5f;
		bs.particles = Obj("Particles", sky).transform;
		bl.tileListPrefab = new[] { Asset(bumper), Asset(sky) };
	}

	/// <summary>A gadget: a body held by its joint, whose dummy child meets the cow's dummy.</summary>
	static T Item<T>(string name, COWDUMMY at, Vector3 dummy, Vector3 size, float duration) where T : ItemJointScript
	{
		GameObject go = Obj(name, null);
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.mass = 0.2f;
		rb.isKinematic = true;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		go.AddComponent<MeshRenderer>().meshSize = size;
		go.AddComponent<HingeJoint>();
		T item = go.AddComponent<T>();
		item.cowDummyJoint = at;
		item.itemDummy = Obj("Dummy", go.transform, dummy.x, dummy.y, dummy.z).transform;
		item.duration = duration;
		item.friction2 = 0.05f;
		Engine.MakeAsset(go);
		return item;
	}

	static Transform Rocket(string name, float angle)
	{
		RocketScript r = Item<RocketScript>(name, COWDUMMY.BODYUP, new Vector3(0f, -0.5f, 0f), new Vector3(1f, 0.5f, 0.5f), 2f);
		r.angle = angle;
		r.vMax = 120f;
		r.acc = 40f;
		r.particles = r.gameObject.AddComponent<ParticleSystem>();
		return r.transform;
	}

	/// <summary>The prefab of each gadget level: levels 0 and 1, the rest repeat level 1.</summary>
	static Transform[] ItemPrefabs(ItemCategory category)
	{
		switch (category)
		{
			case ItemCategory.PARACHUTE:
				ParachuteScript p = Item<ParachuteScript>("Parachute", COWDUMMY.BODYUP, new Vector3(0f, -1f, 0f), new Vector3(3f, 0.5f, 1f), 4f);
				return new[] { p.transform };
			case ItemCategory.GASBOTTLE:
				ExtinguisherScript e = Item<ExtinguisherScript>("GasBottle", COWDUMMY.TAIL, new Vector3(0.6f, 0f, 0f), new Vector3(0.8f, 0.4f, 0.4f), 1.5f);
				e.vMax = 150f;
				e.acc = 50f;
				e.refElem = Obj("Nozzle", e.transform).transform;
				e.animElemRot = Quaternion.Euler(0f, 0f, 200f);
				e.particles = new[] { e.refElem.gameObject.AddComponent<ParticleSystem>() };
				return new[] { e.transform };
			case ItemCategory.IMPULSE90:
				HelixScript h = Item<HelixScript>("Helix", COWDUMMY.BODYUP, new Vector3(0f, -0.6f, 0f), new Vector3(2f, 0.3f, 0.5f), 3f);
				h.vMax = 40f;
				h.acc = 25f;
				return new[] { Rocket("UpRocket", 90f), h.transform };
			case ItemCategory.IMPULSE45:
				return new[] { Rocket("DiagonalRocket", 45f) };
			case ItemCategory.SPRING:
				SpringScript s = Item<SpringScript>("Spring", COWDUMMY.BODYDOWN, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 0.6f, 1f), 6f);
				s.force = 60f;
				s.boings = new[] { Clip("boing", 0.4f) };
				s.gameObject.AddComponent<AudioSource>();
				s.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Bounce", minLength = 0.4f };
				return new[] { s.transform };
			default:
				FanScript f = Item<FanScript>("Fan", COWDUMMY.TAIL, new Vector3(0.6f, 0f, 0f), new Vector3(0.6f, 1f, 1f), 3f);
				f.vMax = 100f;
				f.acc = 20f;
				return new[] { Rocket("ForwardRocket", 0f), f.transform };
		}
	}

	static GUIManager GameGui()
	{
		GUIManager gui = Gui("GUIGame");
		RoundManager rm = gui.gameObject.AddComponent<RoundManager>();
		rm.achievementMessage = Label(gui.transform, "AchievementMessage", "", ANCHOR.TOP, 0f, -120f);
		rm.achievementMessage.excludeDisable = true;
		for (int i = 0; i < 6; i++)
		{
			ItemCategory category = (ItemCategory)i;
			string name = category.ToString();
			GUIWrapper button = Button(gui.transform, name, null, ANCHOR.BOTTOM, -375f + 150f * i, 70f);
			ItemLauncherScript launcher = button.gameObject.AddComponent<ItemLauncherScript>();
			launcher.itemID = category;
			launcher.guiWrapper = button;
			launcher.controller = Label(gui.transform, name + "Count", "", ANCHOR.BOTTOM, -375f + 150f * i, 25f);
			launcher.controller.excludeDisable = true;
			Transform[] prefabs = ItemPrefabs(category);
			launcher.itemAssets = new ItemAssets[5];
			for (int level = 0; level < 5; level++)
			{
				launcher.itemAssets[level] = new ItemAssets {
					button0 = Tex(name.ToLower() + "_" + level, 96, 96), button1 = Tex(name.ToLower() + "_" + level + "_pressed", 96, 96),
					prefab = prefabs[level < prefabs.Length ? level : prefabs.Length - 1] };
			}
		}
		return gui;
	}

	static GUIManager StatsGui()
	{
		GUIManager gui = Gui("GUIStats");
		StatsScript stats = gui.gameObject.AddComponent<StatsScript>();
		Sound(gui.gameObject, "count", 0.3f);
		Transform t = gui.transform;
		stats.pTotalMoney = Label(t, "TotalMoney", "", ANCHOR.TOPRIGHT, -150f, -50f);
		stats.pLevel = Label(t, "Level", "", ANCHOR.TOP, 0f, -110f);
		stats.pTotalMeters = Label(t, "TotalMeters", "", ANCHOR.TOP, 0f, -170f);
		stats.pTotalMetersSlider = Button(t, "LevelBar", Tex("level_bar", 400, 30), ANCHOR.TOP, -200f, -220f, false);
		stats.pTotalMetersSlider.textureAnchor = ANCHOR.LEFT;
		stats.pRoundDistance = Label(t, "RoundDistance", "", ANCHOR.CENTER, 0f, 40f);
		stats.pRoundMoney = Label(t, "RoundMoney", "", ANCHOR.CENTER, 0f, -20f);
		stats.pShop = Button(t, "Shop", Tex("button_shop", 200, 80), ANCHOR.CENTER, -250f, -150f);
		stats.pPlay = Button(t, "Play", Tex("button_play", 200, 80), ANCHOR.CENTER, 0f, -150f);
		stats.pAchievements = Button(t, "Achievements", Tex("button_achievements", 200, 80), ANCHOR.CENTER, 250f, -150f);
		return gui;
	}
}
