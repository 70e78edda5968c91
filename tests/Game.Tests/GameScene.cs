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
/// UIContinueButton, at fixed places (SceneParts.Tap them through hudCamera).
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

		s.hudCamera = SceneParts.Child(r, "hudCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		s.hudCamera.orthographic = true;
		GameObject main = new GameObject("Main Camera");
		main.transform.parent = r;
		s.mainCamera = main.AddComponent<Camera>();
		s.mainCamera.orthographic = true;
		CameraFollowOrtho follow = main.AddComponent<CameraFollowOrtho>();

		s.ui = SceneParts.Child(r, "ui", Vector3.zero).AddComponent<InGameUI>();
		s.ui.hudCamera = s.hudCamera;
		LooneyTunes iris = SceneParts.Child(r, "iris", Vector3.zero).AddComponent<LooneyTunes>();
		iris.irisCamera = s.hudCamera;
		SceneParts.Child(r, "input", Vector3.zero).AddComponent<PlayerInput>();
		UIArtifactFinder finder = SceneParts.Child(r, "finder", Vector3.zero).AddComponent<UIArtifactFinder>();
		finder.hudCamera = s.hudCamera;
		finder.pointerPrefab = EngineHost.CreatePrefab("pointer").transform;

		// The HUD's widgets animate in real time: the pause menu and the continue screen show while
		// the time scale is 0.
		UICoinBank coins = SceneParts.Child(r, "coinBank", Vector3.zero).AddComponent<UICoinBank>();
		coins.display = SceneParts.Widget<AnimateShownHidden>(r, "coinDisplay", Vector3.zero, true);
		coins.countText = SceneParts.Text(r, "text", Vector3.zero);

		UIPauseButton pause = SceneParts.Widget<UIPauseButton>(r, "pauseButton", pauseButtonPlace, true);
		pause.pauseButton = Button(pause.transform, "pause", Vector3.zero, s.ui.gameObject, "OnPauseButtonClicked");
		pause.menuButton = Button(pause.transform, "menu", Vector3.zero, s.ui.gameObject, "OnMenuButtonClicked");
		SceneParts.Widget<UIPlayButton>(r, "playButton", Vector3.zero, true);
		s.pauseMenu = SceneParts.Child(r, "pauseMenu", Vector3.zero).AddComponent<UIPauseMenu>();
		s.pauseMenu.menu = SceneParts.Widget<AnimateShownHidden>(r, "pauseMenuPanel", Vector3.zero, true);
		Button(s.pauseMenu.menu.transform, "restart", restartPlace, s.ui.gameObject, "RestartLevel");
		Button(s.pauseMenu.menu.transform, "menu", menuPlace, s.ui.gameObject, "OnMenuButtonClicked");

		UIIAPPopup popup = SceneParts.Child(r, "iapPopup", Vector3.zero).AddComponent<UIIAPPopup>();
		popup.popup = SceneParts.Widget<AnimateShownHidden>(r, "iapPanel", Vector3.zero, true);
		popup.titleText = SceneParts.Text(r, "text", Vector3.zero);
		popup.descriptionText = SceneParts.Text(r, "text", Vector3.zero);
		popup.buyText = SceneParts.Text(r, "text", Vector3.zero);
		s.powerups = SceneParts.Child(r, "powerups", Vector3.zero).AddComponent<UIPowerupMenu>();
		s.powerups.popup = popup;
		s.powerups.magnetButton = PowerupButton(s.powerups, new Vector3(-3f, 0f, 0f));
		s.powerups.powerbeakButton = PowerupButton(s.powerups, Vector3.zero);
		s.powerups.radarButton = PowerupButton(s.powerups, new Vector3(3f, 0f, 0f));

		UITutorialGestures gestures = SceneParts.Child(r, "gestures", Vector3.zero).AddComponent<UITutorialGestures>();
		gestures.gestures = new AnimateShownHidden[4];
		for (int i = 0; i < 4; i++)
		{
			gestures.gestures[i] = SceneParts.Widget<AnimateShownHidden>(r, "gesture", Vector3.zero, true);
		}
		UIMissionDisplay mission = SceneParts.Child(r, "mission", Vector3.zero).AddComponent<UIMissionDisplay>();
		mission.display = SceneParts.Widget<AnimateShownHidden>(r, "missionPanel", Vector3.zero, true);
		mission.instructionsText = SceneParts.Text(r, "text", Vector3.zero);
		mission.completionText = SceneParts.Text(r, "text", Vector3.zero);
		UITutorialManager tutorial = SceneParts.Child(r, "tutorial", Vector3.zero).AddComponent<UITutorialManager>();
		tutorial.anchor = SceneParts.Child(r, "anchor", Vector3.zero).transform;
		tutorial.bubble = SceneParts.Widget<AnimateShownHidden>(r, "bubble", Vector3.zero, true);
		tutorial.text = SceneParts.Text(r, "text", Vector3.zero);

		s.gameOver = SceneParts.Child(r, "gameOver", Vector3.zero).AddComponent<UIGameOver>();
		s.gameOver.panel = SceneParts.Widget<AnimateShownHidden>(r, "gameOverPanel", Vector3.zero, true);
		Button(s.gameOver.panel.transform, "restart", restartPlace, s.ui.gameObject, "RestartLevel");
		Button(s.gameOver.panel.transform, "menu", menuPlace, s.ui.gameObject, "OnMenuButtonClicked");
		GameObject continueObject = SceneParts.Child(r, "continue", Vector3.zero);
		s.continueScreen = continueObject.AddComponent<UIContinueScreen>();
		s.continueScreen.gameOver = s.gameOver;
		s.continueScreen.continuePopup = SceneParts.Widget<AnimateShownHidden>(r, "continuePopup", Vector3.zero, true);
		GameObject useContinue = SceneParts.Child(s.continueScreen.continuePopup.transform, "useContinue", continuePlace);
		useContinue.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
		useContinue.AddComponent<MeshRenderer>();
		useContinue.AddComponent<UIContinueButton>().parent = s.continueScreen;
		s.continueScreen.videoContinueButton = SceneParts.Widget<AnimateShownHidden>(r, "videoContinue", Vector3.zero, true);
		s.continueScreen.continueCount = SceneParts.Text(r, "text", Vector3.zero);
		s.continueScreen.popup = popup;
		s.continueScreen.background = SceneParts.Tint(r, "continueBackground");
		s.continueScreen.background.materialRenderer.sharedMaterial = material;
		s.continueScreen.background.ignoreTimescale = true;
		UIBackpack backpack = SceneParts.Child(r, "backpack", Vector3.zero).AddComponent<UIBackpack>();
		backpack.contents = SceneParts.Widget<AnimateShownHidden>(r, "backpackContents", Vector3.zero, true);
		backpack.coinText = SceneParts.Text(r, "text", Vector3.zero);
		backpack.chestText = SceneParts.Text(r, "text", Vector3.zero);
		UILevelMap map = SceneParts.Widget<UILevelMap>(r, "levelMap", Vector3.zero, true);
		map.map = SceneParts.Child(r, "mapImage", Vector3.zero).AddComponent<MeshRenderer>();
		map.locator = SceneParts.Child(r, "locator", Vector3.zero).transform;
		map.coinsKeys = SceneParts.Widget<AnimateShownHidden>(r, "coinsKeys", Vector3.zero, true);
		GameObject frame = SceneParts.Child(r, "mapFrame", Vector3.zero);
		frame.AddComponent<MeshFilter>().mesh = new Mesh();
		map.background = frame.AddComponent<SlicedMesh>();

		Fireworks fireworks = SceneParts.Child(r, "fireworks", Vector3.zero).AddComponent<Fireworks>();
		fireworks.hudCamera = s.hudCamera;
		fireworks.fireworksPrefab = EngineHost.CreatePrefab("firework").AddComponent<ParticleSystem>();
		UILetterBank letters = SceneParts.Child(r, "letters", Vector3.zero).AddComponent<UILetterBank>();
		letters.letters = new AnimateShownHidden[BonusLetter.letterCount];
		for (int i = 0; i < letters.letters.Length; i++)
		{
			letters.letters[i] = SceneParts.Widget<AnimateShownHidden>(r, "letter", Vector3.zero, true);
		}
		UIArtifactBank artifacts = SceneParts.Child(r, "artifactBank", Vector3.zero).AddComponent<UIArtifactBank>();
		artifacts.display = SceneParts.TextWidget(r, "textWidget", Vector3.zero, true);
		UIKeyBank keys = SceneParts.Child(r, "keyBank", Vector3.zero).AddComponent<UIKeyBank>();
		keys.display = SceneParts.Widget<AnimateShownHidden>(r, "keyDisplay", Vector3.zero, true);
		keys.countText = SceneParts.Text(r, "text", Vector3.zero);
		UIChallengeEnd challengeEnd = SceneParts.Child(r, "challengeEnd", Vector3.zero).AddComponent<UIChallengeEnd>();
		challengeEnd.panel = SceneParts.Widget<AnimateShownHidden>(r, "challengeEndPanel", Vector3.zero, true);
		challengeEnd.rewardText = SceneParts.Text(r, "text", Vector3.zero);
		challengeEnd.itemsText = SceneParts.Text(r, "text", Vector3.zero);

		// The chests banked during the run drop in front of the main camera; a chest is a box with
		// a lid that physics lets fall.
		UIChestBank chests = SceneParts.Child(r, "chestBank", Vector3.zero).AddComponent<UIChestBank>();
		chests.hudCamera = s.hudCamera;
		chests.bankTarget = SceneParts.Child(r, "bankTarget", new Vector3(6f, 4f, 0f)).transform;
		GameObject dropArea = new GameObject("dropArea");
		dropArea.transform.parent = main.transform;
		dropArea.transform.localPosition = new Vector3(0f, -3f, 10f);
		chests.dropArea = dropArea.AddComponent<Area>();
		chests.dropArea.bounds = new Bounds(Vector3.zero, new Vector3(4f, 0f, 0f));
		chests.display = SceneParts.TextWidget(r, "textWidget", Vector3.zero, true);
		GameObject chest = EngineHost.CreatePrefab("endOfLevelChest");
		chest.AddComponent<BoxCollider>();
		chest.AddComponent<Rigidbody>();
		chests.chestPrefab = chest.AddComponent<EndOfLevelChest>();
		chests.chestPrefab.box = SceneParts.PrefabChild(chest, "box").transform;
		chests.chestPrefab.lid = SceneParts.PrefabChild(chest, "lid").transform;

		// ManagerSetup's fields, as the scene assigns them.
		GameObject musicObject = SceneParts.Child(r, "music", Vector3.zero);
		MusicManager music = musicObject.AddComponent<MusicManager>();
		music.source = musicObject.AddComponent<AudioSource>();
		music.music = new AudioClip[2];
		s.setup = SceneParts.Child(r, "setup", Vector3.zero).AddComponent<ManagerSetup>();
		s.setup.player = SceneParts.Prefab<Player>("LevelPrefabs/Player");
		s.setup.character = SceneParts.Prefab<Character>("LevelPrefabs/Character");
		s.setup.endLevelFlag = SceneParts.Prefab<CheckpointFlag>("LevelPrefabs/CheckpointFlag");
		LevelStartSign sign = SceneParts.Prefab<LevelStartSign>("LevelPrefabs/LevelStartSign");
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

	/// <summary>
	/// A 2x1 button that sends the message to the target when clicked.
	/// </summary>
	static GameObject Button(Transform parent, string name, Vector3 localPosition, GameObject target, string message)
	{
		GameObject go = SceneParts.Child(parent, name, localPosition);
		go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
		UIMessageButton b = go.AddComponent<UIMessageButton>();
		b.target = target;
		b.message = message;
		return go;
	}

	static UIPowerupButton PowerupButton(UIPowerupMenu menu, Vector3 localPosition)
	{
		GameObject go = SceneParts.Child(menu.transform, "powerup", localPosition);
		go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		UIPowerupButton b = go.AddComponent<UIPowerupButton>();
		b.menu = menu;
		b.icon = SceneParts.Child(go.transform, "icon", Vector3.zero).transform;
		b.label = SceneParts.Text(go.transform, "text", Vector3.zero);
		b.description = SceneParts.Text(go.transform, "text", Vector3.zero);
		b.count = SceneParts.Text(go.transform, "text", Vector3.zero);
		b.anim = go.AddComponent<AnimateShownHidden>();
		return b;
	}
}
