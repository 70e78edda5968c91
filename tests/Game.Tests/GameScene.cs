using UnityEngine;

/// <summary>
/// What scene 2 holds: ManagerSetup with its fields (the prefabs of src/Resources/LevelPrefabs,
/// the main camera with CameraFollowOrtho, the music, four materials) and the HUD singletons the
/// managers call, under a HUD camera (orthographic, size 5, at z -10; the widgets sit on the UI
/// layer at z 0). Everything is made under an inactive root and woken at once, as a loaded scene
/// is. Use: GameScene.Launch() (a fresh app: scene 0 starts the services and loads scene 2 with
/// world 1, tower 0), set GameState.currentWorld/currentTower if another tower is wanted, then
/// GameScene.Build(). The HUD buttons that send InGameUI's messages are the pause button's two
/// faces, the pause menu's and the game over panel's restart and menu, and the continue popup's
/// continue, at fixed places (Tap them).
/// </summary>
public class GameScene
{
	public static readonly Vector3 pauseButtonPlace = new Vector3(-7f, 4f, 0f);
	public static readonly Vector3 restartPlace = new Vector3(-2f, 0f, 0f);
	public static readonly Vector3 menuPlace = new Vector3(2f, 0f, 0f);
	public static readonly Vector3 continuePlace = new Vector3(0f, -2f, 0f);

	public Camera hudCamera;
	public Camera mainCamera;
	public ManagerSetup setup;
	public InGameUI ui;
	public UIPauseMenu pauseMenu;
	public UIPowerupMenu powerups;
	public UIContinueScreen continueScreen;
	public UIGameOver gameOver;

	/// <summary>
	/// The player the manager made from the Player prefab.
	/// </summary>
	public Player player
	{
		get { return UIArtifactFinder.instance.player.GetComponent<Player>(); }
	}

	/// <summary>
	/// A fresh app on an empty data folder, launched as a first run: GameLauncher starts the
	/// services and loads scene 2 with world 1, tower 0 (the scene is empty until Build).
	/// </summary>
	public static void Launch()
	{
		TestEngine.Fresh();
		new GameObject("GameLauncher").AddComponent<GameLauncher>();
		EngineHost.Frame();
	}

	/// <summary>
	/// Builds scene 2 for GameState.currentWorld/currentTower and runs its first frame (Awake,
	/// Start: the manager loads the tower and the penguins march in).
	/// </summary>
	public static GameScene Build()
	{
		GameScene s = new GameScene();
		GameObject root = new GameObject("scene2");
		root.SetActive(false);
		Transform r = root.transform;
		Material material = new Material(Shader.Find("Unlit/Texture"));

		s.hudCamera = Child(r, "hudCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		s.hudCamera.orthographic = true;
		GameObject main = new GameObject("Main Camera");
		main.transform.parent = r;
		s.mainCamera = main.AddComponent<Camera>();
		s.mainCamera.orthographic = true;
		CameraFollowOrtho follow = main.AddComponent<CameraFollowOrtho>();

		s.ui = Child(r, "ui", Vector3.zero).AddComponent<InGameUI>();
		s.ui.hudCamera = s.hudCamera;
		LooneyTunes iris = Child(r, "iris", Vector3.zero).AddComponent<LooneyTunes>();
		iris.irisCamera = s.hudCamera;
		Child(r, "input", Vector3.zero).AddComponent<PlayerInput>();
		Child(r, "finder", Vector3.zero).AddComponent<UIArtifactFinder>().hudCamera = s.hudCamera;

		UICoinBank coins = Child(r, "coinBank", Vector3.zero).AddComponent<UICoinBank>();
		coins.display = Widget<AnimateShownHidden>(r, "coinDisplay", Vector3.zero);
		coins.countText = Text(r);

		UIPauseButton pause = Widget<UIPauseButton>(r, "pauseButton", pauseButtonPlace);
		pause.pauseButton = Button(pause.transform, "pause", Vector3.zero, s.ui.gameObject, "OnPauseButtonClicked");
		pause.menuButton = Button(pause.transform, "menu", Vector3.zero, s.ui.gameObject, "OnMenuButtonClicked");
		Widget<UIPlayButton>(r, "playButton", Vector3.zero);
		s.pauseMenu = Child(r, "pauseMenu", Vector3.zero).AddComponent<UIPauseMenu>();
		s.pauseMenu.menu = Widget<AnimateShownHidden>(r, "pauseMenuPanel", Vector3.zero);
		Button(s.pauseMenu.menu.transform, "restart", restartPlace, s.ui.gameObject, "RestartLevel");
		Button(s.pauseMenu.menu.transform, "menu", menuPlace, s.ui.gameObject, "OnMenuButtonClicked");

		UIIAPPopup popup = Child(r, "iapPopup", Vector3.zero).AddComponent<UIIAPPopup>();
		popup.popup = Widget<AnimateShownHidden>(r, "iapPanel", Vector3.zero);
		popup.titleText = Text(r);
		popup.descriptionText = Text(r);
		popup.buyText = Text(r);
		s.powerups = Child(r, "powerups", Vector3.zero).AddComponent<UIPowerupMenu>();
		s.powerups.popup = popup;
		s.powerups.magnetButton = PowerupButton(s.powerups, new Vector3(-3f, 0f, 0f));
		s.powerups.powerbeakButton = PowerupButton(s.powerups, Vector3.zero);
		s.powerups.radarButton = PowerupButton(s.powerups, new Vector3(3f, 0f, 0f));

		UITutorialGestures gestures = Child(r, "gestures", Vector3.zero).AddComponent<UITutorialGestures>();
		gestures.gestures = new AnimateShownHidden[4];
		for (int i = 0; i < 4; i++)
		{
			gestures.gestures[i] = Widget<AnimateShownHidden>(r, "gesture", Vector3.zero);
		}
		UIMissionDisplay mission = Child(r, "mission", Vector3.zero).AddComponent<UIMissionDisplay>();
		mission.display = Widget<AnimateShownHidden>(r, "missionPanel", Vector3.zero);
		mission.instructionsText = Text(r);
		mission.completionText = Text(r);
		UITutorialManager tutorial = Child(r, "tutorial", Vector3.zero).AddComponent<UITutorialManager>();
		tutorial.anchor = Child(r, "anchor", Vector3.zero).transform;
		tutorial.bubble = Widget<AnimateShownHidden>(r, "bubble", Vector3.zero);
		tutorial.text = Text(r);

		s.gameOver = Child(r, "gameOver", Vector3.zero).AddComponent<UIGameOver>();
		s.gameOver.panel = Widget<AnimateShownHidden>(r, "gameOverPanel", Vector3.zero);
		Button(s.gameOver.panel.transform, "restart", restartPlace, s.ui.gameObject, "RestartLevel");
		Button(s.gameOver.panel.transform, "menu", menuPlace, s.ui.gameObject, "OnMenuButtonClicked");
		GameObject continueObject = Child(r, "continue", Vector3.zero);
		s.continueScreen = continueObject.AddComponent<UIContinueScreen>();
		s.continueScreen.gameOver = s.gameOver;
		s.continueScreen.continuePopup = Widget<AnimateShownHidden>(r, "continuePopup", Vector3.zero);
		Button(s.continueScreen.continuePopup.transform, "useContinue", continuePlace, continueObject, "UseContinue");
		s.continueScreen.videoContinueButton = Widget<AnimateShownHidden>(r, "videoContinue", Vector3.zero);
		s.continueScreen.continueCount = Text(r);
		s.continueScreen.popup = popup;
		GameObject background = Child(r, "continueBackground", Vector3.zero);
		MeshRenderer backgroundRenderer = background.AddComponent<MeshRenderer>();
		backgroundRenderer.sharedMaterial = material;
		s.continueScreen.background = background.AddComponent<AnimateShownHiddenColor>();
		s.continueScreen.background.materialRenderer = backgroundRenderer;
		s.continueScreen.background.ignoreTimescale = true;
		UIBackpack backpack = Child(r, "backpack", Vector3.zero).AddComponent<UIBackpack>();
		backpack.contents = Widget<AnimateShownHidden>(r, "backpackContents", Vector3.zero);
		backpack.coinText = Text(r);
		backpack.chestText = Text(r);
		UILevelMap map = Widget<UILevelMap>(r, "levelMap", Vector3.zero);
		map.map = Child(r, "mapImage", Vector3.zero).AddComponent<MeshRenderer>();
		map.locator = Child(r, "locator", Vector3.zero).transform;
		map.coinsKeys = Widget<AnimateShownHidden>(r, "coinsKeys", Vector3.zero);
		GameObject frame = Child(r, "mapFrame", Vector3.zero);
		frame.AddComponent<MeshFilter>().mesh = new Mesh();
		map.background = frame.AddComponent<SlicedMesh>();

		Fireworks fireworks = Child(r, "fireworks", Vector3.zero).AddComponent<Fireworks>();
		fireworks.hudCamera = s.hudCamera;
		fireworks.fireworksPrefab = EngineHost.CreatePrefab("firework").AddComponent<ParticleSystem>();
		UILetterBank letters = Child(r, "letters", Vector3.zero).AddComponent<UILetterBank>();
		letters.letters = new AnimateShownHidden[BonusLetter.letterCount];
		for (int i = 0; i < letters.letters.Length; i++)
		{
			letters.letters[i] = Widget<AnimateShownHidden>(r, "letter", Vector3.zero);
		}
		UIArtifactBank artifacts = Child(r, "artifactBank", Vector3.zero).AddComponent<UIArtifactBank>();
		artifacts.display = TextWidget(r);
		UIKeyBank keys = Child(r, "keyBank", Vector3.zero).AddComponent<UIKeyBank>();
		keys.display = Widget<AnimateShownHidden>(r, "keyDisplay", Vector3.zero);
		keys.countText = Text(r);
		UIChallengeEnd challengeEnd = Child(r, "challengeEnd", Vector3.zero).AddComponent<UIChallengeEnd>();
		challengeEnd.panel = Widget<AnimateShownHidden>(r, "challengeEndPanel", Vector3.zero);
		challengeEnd.rewardText = Text(r);
		challengeEnd.itemsText = Text(r);

		// The chests banked during the run drop in front of the main camera; a chest is a box with
		// a lid that physics lets fall.
		UIChestBank chests = Child(r, "chestBank", Vector3.zero).AddComponent<UIChestBank>();
		chests.hudCamera = s.hudCamera;
		chests.bankTarget = Child(r, "bankTarget", new Vector3(6f, 4f, 0f)).transform;
		GameObject dropArea = new GameObject("dropArea");
		dropArea.transform.parent = main.transform;
		dropArea.transform.localPosition = new Vector3(0f, -3f, 10f);
		chests.dropArea = dropArea.AddComponent<Area>();
		chests.dropArea.bounds = new Bounds(Vector3.zero, new Vector3(4f, 0f, 0f));
		chests.display = TextWidget(r);
		GameObject chest = EngineHost.CreatePrefab("endOfLevelChest");
		chest.AddComponent<BoxCollider>();
		chest.AddComponent<Rigidbody>();
		chests.chestPrefab = chest.AddComponent<EndOfLevelChest>();
		chests.chestPrefab.box = PrefabChild(chest, "box").transform;
		chests.chestPrefab.lid = PrefabChild(chest, "lid").transform;

		// ManagerSetup's fields, as the scene assigns them.
		GameObject musicObject = Child(r, "music", Vector3.zero);
		MusicManager music = musicObject.AddComponent<MusicManager>();
		music.source = musicObject.AddComponent<AudioSource>();
		music.music = new AudioClip[2];
		s.setup = Child(r, "setup", Vector3.zero).AddComponent<ManagerSetup>();
		s.setup.player = Prefab<Player>("LevelPrefabs/Player");
		s.setup.character = Prefab<Character>("LevelPrefabs/Character");
		s.setup.endLevelFlag = Prefab<CheckpointFlag>("LevelPrefabs/CheckpointFlag");
		LevelStartSign sign = Prefab<LevelStartSign>("LevelPrefabs/LevelStartSign");
		s.setup.startLevelSigns = new LevelStartSign[] { sign, sign };
		s.setup.cameraFollow = follow;
		s.setup.music = music;
		s.setup.specialBlockMaterial = new Material(material);
		s.setup.lockMaterial = new Material(material);
		s.setup.waterMaterial = new Material(material);
		s.setup.waterTop = new Material(material);

		root.SetActive(true);
		EngineHost.Frame();
		return s;
	}

	/// <summary>
	/// A press and release of the mouse (touch 0) on the HUD at the world point, one frame each.
	/// </summary>
	public void Tap(Vector3 world)
	{
		Vector3 v = hudCamera.WorldToViewportPoint(world);
		Press(new Vector3(v.x * Screen.width, v.y * Screen.height, 0f), 1);
	}

	/// <summary>
	/// Holds the mouse at the screen point for the frames, then lets go for one frame.
	/// </summary>
	public static void Press(Vector3 screen, int frames)
	{
		EngineHost.SetMouse(screen, true);
		EngineHost.Frames(frames);
		EngineHost.SetMouse(screen, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// Runs frames until the condition holds, at most the seconds of game time (60 frames each);
	/// returns whether it held.
	/// </summary>
	public static bool RunUntil(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60f; i++)
		{
			if (done())
			{
				return true;
			}
			EngineHost.Frame();
		}
		return done();
	}

	static GameObject Child(Transform parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.layer = CollisionLayers.UI;
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Prefab<T>(string path) where T : Component
	{
		return (Resources.Load(path) as GameObject).GetComponent<T>();
	}

	static GameObject PrefabChild(GameObject prefab, string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.transform.parent = prefab.transform;
		return go;
	}

	/// <summary>
	/// HUD widgets animate in real time: the pause menu and the continue screen show while the
	/// time scale is 0.
	/// </summary>
	static T Widget<T>(Transform parent, string name, Vector3 localPosition) where T : AnimateShownHidden
	{
		T w = Child(parent, name, localPosition).AddComponent<T>();
		w.ignoreTimescale = true;
		return w;
	}

	static AnimateShownHiddenText TextWidget(Transform parent)
	{
		AnimateShownHiddenText w = Widget<AnimateShownHiddenText>(parent, "textWidget", Vector3.zero);
		w.textMesh = w.gameObject.AddComponent<tk2dTextMesh>();
		return w;
	}

	static tk2dTextMesh Text(Transform parent)
	{
		return Child(parent, "text", Vector3.zero).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// A 2x1 button that sends the message to the target when clicked.
	/// </summary>
	static GameObject Button(Transform parent, string name, Vector3 localPosition, GameObject target, string message)
	{
		GameObject go = Child(parent, name, localPosition);
		go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
		UIMessageButton b = go.AddComponent<UIMessageButton>();
		b.target = target;
		b.message = message;
		return go;
	}

	static UIPowerupButton PowerupButton(UIPowerupMenu menu, Vector3 localPosition)
	{
		GameObject go = Child(menu.transform, "powerup", localPosition);
		go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		UIPowerupButton b = go.AddComponent<UIPowerupButton>();
		b.menu = menu;
		b.icon = Child(go.transform, "icon", Vector3.zero).transform;
		b.label = Text(go.transform);
		b.description = Text(go.transform);
		b.count = Text(go.transform);
		b.anim = go.AddComponent<AnimateShownHidden>();
		return b;
	}
}
