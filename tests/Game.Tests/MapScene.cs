using UnityEngine;

/// <summary>
/// What scene 1 holds for the world map's jobs, with only the fields they need: MenuInput, the menu
/// controller, MapMenu with the review bribe, the iris, the IAP blocker, the level menu on an
/// orthographic HUD camera (UI layer colliders for its buttons), and the map: a ground collider
/// under a map camera looking straight down, with UIMapScroll, UIMapManager, the label and marker
/// managers, a level element for each tower of world 1 (each joined to the one before), a gate
/// after tower 6 and a bonus beside tower 0, and the debug menu's Share stats text entry on the HUD.
/// Everything is made under an inactive root and woken at once, as a loaded scene is.
/// </summary>
public class MapScene
{
	/// <summary>
	/// Frames for the iris to open and the map to play its queued animations.
	/// </summary>
	public const int settleFrames = 360;

	public _TEMP_MainMenu menu;
	public MapMenu map;
	public UIMapManager manager;
	public UILevelMenu levelMenu;
	public UIMapLevel[] levels;
	public UIMapGate gate;
	public UIMapBonus bonus;
	public UIReviewBribe reviewBribe;
	public GameObject shareStatsText;
	public Camera hudCamera;
	public Camera mapCamera;

	static Material _material = new Material(Shader.Find("Unlit/Texture"));

	/// <summary>
	/// Loads scene 1 as the game does (everything not kept is destroyed), builds it and lets its
	/// first frames run: the iris opens, the map animates new progress and saves it.
	/// </summary>
	public static MapScene Load()
	{
		Application.LoadLevel(1);
		EngineHost.Frame();

		MapScene s = new MapScene();
		GameObject root = new GameObject("scene1");
		root.SetActive(false);
		Transform r = root.transform;

		SceneParts.Child(r, "input", Vector3.zero, 0).AddComponent<MenuInput>();

		// The HUD, above the map and out of its way, seen by an orthographic camera.
		Transform hud = SceneParts.Child(r, "hud", new Vector3(0f, 100f, 0f)).transform;
		s.hudCamera = SceneParts.Child(hud, "hudCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		s.hudCamera.orthographic = true;
		s.hudCamera.orthographicSize = 5f;

		// The map: a ground plane whose top is y = 0 and a camera 20 units above looking down.
		s.mapCamera = SceneParts.Child(r, "mapCamera", new Vector3(0f, 20f, 0f), 0).AddComponent<Camera>();
		s.mapCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameObject ground = SceneParts.Child(r, "ground", new Vector3(0f, -0.05f, 0f), 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(400f, 0.1f, 400f);
		UIMapScroll scroll = ground.AddComponent<UIMapScroll>();
		scroll.mapCamera = s.mapCamera;
		scroll.minPinchDistance = 20f;
		scroll.maxPinchDistance = 40f;
		scroll.minBounds = new Bounds(Vector3.zero, new Vector3(1000f, 1f, 1000f));
		scroll.maxBounds = scroll.minBounds;
		scroll.worlds = new UIMapWorld[0];

		UIWorldName worldName = SceneParts.Child(hud, "worldName", new Vector3(0f, 4f, 0f)).AddComponent<UIWorldName>();
		worldName.scroll = scroll;
		worldName.worldName = worldName.gameObject.AddComponent<tk2dTextMesh>();
		worldName.nameParent = SceneParts.Child(worldName.transform, "name", Vector3.zero).transform;
		worldName.topBar = SceneParts.Child(worldName.transform, "top", Vector3.zero).transform;
		worldName.bottomBar = SceneParts.Child(worldName.transform, "bottom", Vector3.zero).transform;

		s.manager = SceneParts.Child(r, "manager", Vector3.zero, 0).AddComponent<UIMapManager>();
		s.manager.scroll = scroll;
		scroll.manager = s.manager;
		s.manager.mapHudColliders = new Collider[0];
		s.manager.levelHighlight = EngineHost.CreatePrefab("highlight").transform;
		s.manager.pathPoint = Renderer<UIMapPathPoint>(EngineHost.CreatePrefab("pathPoint"));
		s.manager.pathPoint.unlockedMaterial = _material;
		s.manager.levelIcon = Renderer<MeshRenderer>(EngineHost.CreatePrefab("levelIcon"));
		s.manager.challengeIcon = Renderer<MeshRenderer>(EngineHost.CreatePrefab("challengeIcon"));
		s.manager.levelFinishedIcon = EngineHost.CreatePrefab("finishedIcon");
		s.manager.artifactCompleteIcon = EngineHost.CreatePrefab("artifactIcon");
		s.manager.challengeTotem = EngineHost.CreatePrefab("totem");
		GameObject artifact = EngineHost.CreatePrefab("artifact");
		s.manager.artifact = artifact.AddComponent<Artifact>();
		s.manager.artifact.pieces = new MeshFilter[0];
		s.manager.artifact.finished = SceneParts.PrefabChild(artifact, "finished");
		GameObject stars = EngineHost.CreatePrefab("stars");
		s.manager.levelStars = stars.AddComponent<UILevelStars>();
		s.manager.levelStars.completeStars = new GameObject[3];
		s.manager.levelStars.incompleteStars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			s.manager.levelStars.completeStars[i] = SceneParts.PrefabChild(stars, "complete" + i);
			s.manager.levelStars.incompleteStars[i] = SceneParts.PrefabChild(stars, "incomplete" + i);
		}
		s.manager.levelStars.starParticles = Particles();

		s.manager.labels = SceneParts.Child(hud, "labels", Vector3.zero).AddComponent<UIMapLabelManager>();
		s.manager.labels.labelPrefab = EngineHost.CreatePrefab("label").AddComponent<UIMapLabel>();
		s.manager.labels.labelMaterialPrefab = _material;
		s.manager.labels.artifactMaterialPrefab = _material;
		s.manager.labels.hudCamera = s.hudCamera;
		s.manager.markers = SceneParts.Child(r, "markers", Vector3.zero, 0).AddComponent<UIMapMarkerManager>();
		s.manager.markers.manager = s.manager;
		s.manager.markers.marker = EngineHost.CreatePrefab("marker").AddComponent<UIMapMarker>();

		// The elements: towers 6 units apart along x, the gate after tower 6, the bonus beside
		// tower 0; each is reached from the element before it.
		GameObject levelLabel = EngineHost.CreatePrefab("levelLabel");
		UIMapLevelLabel ll = levelLabel.AddComponent<UIMapLevelLabel>();
		ll.text = levelLabel.AddComponent<tk2dTextMesh>();
		ll.incompleteBg = SceneParts.PrefabChild(levelLabel, "incomplete");
		ll.completeBg = SceneParts.PrefabChild(levelLabel, "complete");
		int towers = ProgressKeeper.worldRegistry[1].towers.Length;
		s.levels = new UIMapLevel[towers];
		for (int i = 0; i < towers; i++)
		{
			UIMapLevel level = Element<UIMapLevel>(r, s.manager, new Vector3(i * 6f, 0f, 0f), i == 0 ? null : s.levels[i - 1]);
			level.worldIndex = 1;
			level.towerIndex = i;
			level.unlockedMaterial = _material;
			level.unlock = level.gameObject.AddComponent<AudioSource>();
			level.labelPrefab = ll;
			level.artifactParticles = Particles();
			s.levels[i] = level;
		}

		s.gate = Element<UIMapGate>(r, s.manager, new Vector3(towers * 6f, 0f, 0f), s.levels[towers - 2]);
		s.gate.id = "gate_0";
		s.gate.iapId = "GATE_0";
		s.gate.worldIndex = 1;
		s.gate.artifacts = 7;
		s.gate.unlock = s.gate.gameObject.AddComponent<AudioSource>();
		s.gate.lockRenderer = Renderer<MeshRenderer>(SceneParts.Child(s.gate.transform, "lock", Vector3.zero, 0));
		s.gate.shadowObject = SceneParts.Child(s.gate.transform, "shadow", Vector3.zero, 0);
		s.gate.passedObject = SceneParts.Child(s.gate.transform, "passed", Vector3.zero, 0);
		s.gate.unlockedMaterial = _material;
		s.gate.unlockParticles = Particles();

		s.bonus = Element<UIMapBonus>(r, s.manager, new Vector3(0f, 0f, 8f), s.levels[0]);
		s.bonus.worldIndex = 1;
		s.bonus.unlockedMaterial = _material;
		Renderer<MeshRenderer>(s.bonus.gameObject);
		BoxCollider bonusCollider = s.bonus.gameObject.AddComponent<BoxCollider>();
		bonusCollider.center = new Vector3(0f, 1f, 0f);
		bonusCollider.size = new Vector3(2f, 2f, 2f);

		// The level menu and the buttons it shows, the play button tappable on the HUD.
		GameObject lm = SceneParts.Child(hud, "levelMenu", Vector3.zero);
		s.levelMenu = lm.AddComponent<UILevelMenu>();
		Transform lmt = lm.transform;
		s.levelMenu.closeButton = SceneParts.Widget<AnimateShownHidden>(lmt, "close", new Vector3(4f, 4f, 0f));
		s.levelMenu.levelName = SceneParts.TextWidget(lmt, "levelName", new Vector3(0f, 3f, 0f));
		s.levelMenu.worldLabel = worldName;
		s.levelMenu.objective = SceneParts.Child(lmt, "objective", Vector3.zero).AddComponent<UIObjectiveDisplay>();
		s.levelMenu.objective.missions = new UIMenuMission[0];
		s.levelMenu.objective.gateText = SceneParts.TextWidget(lmt, "gateText", new Vector3(0f, 1f, 0f));
		s.levelMenu.challengeReward = SceneParts.Child(lmt, "reward", Vector3.zero).AddComponent<UIChallengeReward>();
		s.levelMenu.challengeReward.mannequinAnim = SceneParts.Widget<AnimateShownHidden>(lmt, "rewardPenguin", Vector3.zero);
		s.levelMenu.challengeReward.rewardName = SceneParts.TextWidget(lmt, "rewardName", Vector3.zero);
		s.levelMenu.chests = SceneParts.TextWidget(lmt, "chests", new Vector3(0f, 2f, 0f));
		s.levelMenu.playButton = SceneParts.TextWidget(lmt, "play", new Vector3(0f, -3f, 0f));
		Button(s.levelMenu.playButton.gameObject, lm, "OnPlayClicked");
		s.levelMenu.gateRequirement = SceneParts.TextWidget(lmt, "gateRequirement", new Vector3(0f, 0f, 0f));
		s.levelMenu.magnifyingGlass = SceneParts.Widget<AnimateShownHidden>(lmt, "magnifier", Vector3.zero);
		GameObject mask = SceneParts.Child(lmt, "mask", Vector3.zero);
		s.levelMenu.mask = mask.AddComponent<AnimateShownHiddenFade>();
		s.levelMenu.mask.materialRenderer = Renderer<MeshRenderer>(mask);
		s.levelMenu.customize = SceneParts.Widget<AnimateShownHidden>(lmt, "customize", Vector3.zero);
		s.levelMenu.settings = SceneParts.Widget<AnimateShownHidden>(lmt, "settings", Vector3.zero);
		s.levelMenu.friendsButton = SceneParts.Widget<AnimateShownHidden>(lmt, "friends", Vector3.zero);
		s.levelMenu.friendsList = SceneParts.Widget<AnimateShownHidden>(lmt, "friendsList", Vector3.zero);
		s.levelMenu.exit = SceneParts.Widget<AnimateShownHidden>(lmt, "exit", Vector3.zero);

		UIIAPBlocker blocker = SceneParts.Child(hud, "iapBlocker", Vector3.zero).AddComponent<UIIAPBlocker>();
		blocker.blocker = SceneParts.Widget<AnimateShownHidden>(blocker.transform, "blocker", Vector3.zero);

		GameObject bribe = SceneParts.Child(hud, "reviewBribe", Vector3.zero);
		s.reviewBribe = bribe.AddComponent<UIReviewBribe>();
		s.reviewBribe.bribeWindow = SceneParts.Widget<AnimateShownHidden>(bribe.transform, "bribe", Vector3.zero);
		s.reviewBribe.reviewWindow = SceneParts.Widget<AnimateShownHidden>(bribe.transform, "review", Vector3.zero);
		s.reviewBribe.feedbackWindow = SceneParts.Widget<AnimateShownHidden>(bribe.transform, "feedback", Vector3.zero);
		s.reviewBribe.clothingImage = Renderer<UIClothingImage>(SceneParts.Child(bribe.transform, "hat", Vector3.zero));
		s.reviewBribe.background = SceneParts.Tint(bribe.transform, "background");
		s.reviewBribe.background.materialRenderer.sharedMaterial = _material;

		s.map = SceneParts.Child(r, "map", Vector3.zero, 0).AddComponent<MapMenu>();
		s.map.mapCamera = s.mapCamera;
		s.map.hudCamera = s.hudCamera;
		s.map.worldName = worldName;
		s.map.background = s.map.gameObject.AddComponent<Animation>();
		s.map.reviewBribe = s.reviewBribe;

		LooneyTunes iris = SceneParts.Child(hud, "iris", Vector3.zero).AddComponent<LooneyTunes>();
		iris.irisCamera = s.hudCamera;

		s.menu = SceneParts.Child(r, "mainMenu", Vector3.zero, 0).AddComponent<_TEMP_MainMenu>();
		s.menu.hudCamera = s.hudCamera;
		s.menu.map = s.map;
		s.menu.manager = s.manager;
		s.menu.options = SceneParts.Child(r, "options", Vector3.zero, 0).AddComponent<UIOptionsMenu>();
		s.menu.music = s.menu.gameObject.AddComponent<AudioSource>();
		s.shareStatsText = SceneParts.Child(hud, "shareStatsText", new Vector3(-4f, -4f, 0f));
		Button(s.shareStatsText, s.menu.gameObject, "ShareStatsText");

		// The world selector, whose Start selects the current world's map (world 0 has none).
		GameObject selector = SceneParts.Child(r, "selector", Vector3.zero, 0);
		selector.AddComponent<BoxCollider>();
		UIMapSelector worlds = selector.AddComponent<UIMapSelector>();
		worlds.selectCamera = SceneParts.Child(r, "selectCamera", new Vector3(0f, 50f, 0f), 0).AddComponent<Camera>();
		worlds.maps = new UIMapManager[] { null, s.manager };
		worlds.selectorButton = SceneParts.Child(hud, "selectorButton", Vector3.zero);

		root.SetActive(true);
		EngineHost.Frames(settleFrames);
		return s;
	}

	static T Element<T>(Transform parent, UIMapManager manager, Vector3 position, UIMapElement from) where T : UIMapElement
	{
		T e = SceneParts.Child(parent, typeof(T).Name, position, 0).AddComponent<T>();
		e.manager = manager;
		e.connections = new MapConnection[0];
		if (from != null)
		{
			MapConnection c = new MapConnection();
			c.element = from;
			c.points = new Vector3[] { Vector3.Lerp(from.transform.position, position, 0.33f), Vector3.Lerp(from.transform.position, position, 0.67f) };
			c.normal = Vector3.up;
			e.connections = new MapConnection[] { c };
		}
		return e;
	}

	static void Button(GameObject go, GameObject target, string message)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(3f, 1f, 1f);
		ClickMessage click = go.AddComponent<ClickMessage>();
		click.target = target;
		click.message = message;
	}

	static T Renderer<T>(GameObject go) where T : Component
	{
		if (go.GetComponent<Renderer>() == null)
		{
			go.AddComponent<MeshRenderer>().sharedMaterial = _material;
		}
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static ParticleSystem Particles()
	{
		return EngineHost.CreatePrefab("particles").AddComponent<ParticleSystem>();
	}
}
