using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What scene 1 holds for the dressing room, the daily outfit, the coin store and the options
/// screen, with only the fields their tests need: one HUD camera (orthographic, size 5, on the UI
/// layer's raycasts), MenuInput, the customizer with its outfitter (the hat list, the name label,
/// the collector set display and list), the daily outfit with its received-clothing cards, the
/// coin store with its list, the IAP blocker, the options screen and the menu controller. The menu
/// controller and the map are disabled: their Start is the map's zoom-in, which these tests don't
/// build.
/// Everything is made under an inactive root and woken at once, as a loaded scene is.
/// </summary>
public class CustomizerScene
{
	public Camera hudCamera;
	public CustomizationMenu customizer;
	public UIOutfitsMenu outfitter;
	public UIPenguinName penguinName;
	public UICollectorSetDisplay collectorSets;
	public UICollectorSetList setList;
	public UIDailyOutfit dailyOutfit;
	public UIReceivedClothing receivedClothing;
	public UICoinStore coinStore;
	public UICoinList coinList;
	public UIOptionsMenu options;
	public _TEMP_MainMenu menu;

	static Material _material = new Material(Shader.Find("Unlit/Texture"));

	/// <summary>
	/// A fresh engine, the services GameLauncher starts, the progress of the new data folder, and
	/// the scene after its first frame (Awake and Start run).
	/// </summary>
	public static CustomizerScene Load()
	{
		TestEngine.Fresh();
		GoKitLite.init();
		AdventureBeaksIAP.Initialize();
		ProgressKeeper.Initialize();
		// Initialize runs once a process: this reads the fresh folder's progress, and the catalogue
		// is asked for now (GRInAppPurchase asks 20 frames after a launch).
		ProgressKeeper.Load();
		GRInAppPurchase.LoadItems();

		CustomizerScene s = new CustomizerScene();
		GameObject root = new GameObject("scene1");
		root.SetActive(false);
		Transform r = root.transform;

		SceneParts.Child(r, "input", Vector3.zero).AddComponent<MenuInput>();
		s.hudCamera = SceneParts.Child(r, "hudCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
		s.hudCamera.orthographic = true;
		s.hudCamera.orthographicSize = 5f;
		Camera roomCamera = SceneParts.Child(r, "dressingCam", new Vector3(0f, 0f, -50f)).AddComponent<Camera>();

		// The outfitter: the name label above the hat list (rows of 4 cells, 2 units each).
		s.outfitter = SceneParts.Child(r, "outfitter", Vector3.zero).AddComponent<UIOutfitsMenu>();
		s.outfitter.elements = new AnimateShownHidden[0];
		s.outfitter.dressingRoom = SceneParts.Child(r, "room", Vector3.zero).AddComponent<UIDressingRoom>();
		s.outfitter.dressingRoom.dressingCam = roomCamera;
		s.outfitter.dressingRoom.penguin = Penguin(r);

		GameObject nameLabel = SceneParts.Child(r, "name", new Vector3(0f, 4f, 0f));
		nameLabel.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
		s.penguinName = nameLabel.AddComponent<UIPenguinName>();
		s.penguinName.textMesh = nameLabel.AddComponent<tk2dTextMesh>();
		s.penguinName.menu = s.outfitter;
		s.penguinName.blocker = SceneParts.Child(r, "blocker", Vector3.zero);
		s.outfitter.penguinName = s.penguinName;

		UITabManager tabs = SceneParts.Child(r, "tabs", new Vector3(0f, -20f, 0f)).AddComponent<UITabManager>();
		// The hat tab, then the collector set list's tab (tapped at x 2, y -20).
		GameObject setTab = SceneParts.Child(tabs.transform, "setTab", new Vector3(2f, 0f, 0f));
		setTab.AddComponent<BoxCollider>();
		tabs.tabs = new UITab[] { SceneParts.Child(tabs.transform, "hatTab", Vector3.zero).AddComponent<UITab>(), setTab.AddComponent<UITab>() };
		s.outfitter.tabs = tabs;

		GameObject cell = EngineHost.CreatePrefab("clothingCell");
		UIListClothing c = cell.AddComponent<UIListClothing>();
		c.itemCount = SceneParts.PrefabChild(cell, "count").AddComponent<tk2dTextMesh>();
		c.highlight = SceneParts.PrefabChild(cell, "highlight");
		c.enabledBackground = SceneParts.PrefabChild(cell, "enabled");
		c.disabledBackground = SceneParts.PrefabChild(cell, "disabled");
		c.scaleTransform = cell.transform;
		c.image = Image(SceneParts.PrefabChild(cell, "image"));
		GameObject row = EngineHost.CreatePrefab("clothingRow");
		UIListClothingCollection rc = row.AddComponent<UIListClothingCollection>();
		rc.contentBounds = new Bounds(Vector3.zero, new Vector3(8f, 2f, 1f));
		rc.clothingPrefab = cell;

		UIListClothingList hatList = MakeList<UIListClothingList, List<ClothingData>>(SceneParts.Child(r, "hats", Vector3.zero), row, new Bounds(new Vector3(0f, -1f, 0f), new Vector3(8f, 6f, 1f)));
		hatList.menu = s.outfitter;
		hatList.type = AttachmentType.HAT;

		s.collectorSets = SceneParts.Child(r, "sets", new Vector3(20f, 0f, 0f)).AddComponent<UICollectorSetDisplay>();
		s.collectorSets.menu = s.outfitter;
		s.collectorSets.mannequin = Penguin(r);
		s.collectorSets.setName = SceneParts.Text(r, "setName", Vector3.zero);
		s.collectorSets.hatImage = Image(SceneParts.Child(r, "setHat", Vector3.zero));
		s.collectorSets.torsoImage = Image(SceneParts.Child(r, "setTorso", Vector3.zero));
		s.collectorSets.accessoryImage = Image(SceneParts.Child(r, "setAccessory", Vector3.zero));
		s.collectorSets.skinImage = Image(SceneParts.Child(r, "setSkin", Vector3.zero));
		s.collectorSets.previousButton = SceneParts.Child(r, "previous", Vector3.zero);
		s.collectorSets.nextButton = SceneParts.Child(r, "next", Vector3.zero);
		s.collectorSets.equipButton = SceneParts.Child(r, "equip", Vector3.zero);
		s.collectorSets.clothingInfo = SceneParts.Child(r, "info", Vector3.zero);
		s.collectorSets.unavailableClothing = new Material(_material);
		s.outfitter.collectorSets = s.collectorSets;

		// The collector set list, the last tab, in front of the hat list: rows of 2 units from the
		// top of its bounds down to the info panel's content (y 1 to 5 in the scene).
		GameObject setRow = EngineHost.CreatePrefab("setRow");
		UICollectorSetListElement se = setRow.AddComponent<UICollectorSetListElement>();
		se.contentBounds = new Bounds(Vector3.zero, new Vector3(8f, 2f, 1f));
		se.setName = SceneParts.PrefabChild(setRow, "name").AddComponent<tk2dTextMesh>();
		se.hatImage = Image(SceneParts.PrefabChild(setRow, "hat"));
		se.torsoImage = Image(SceneParts.PrefabChild(setRow, "torso"));
		se.accessoryImage = Image(SceneParts.PrefabChild(setRow, "accessory"));
		se.skinImage = Image(SceneParts.PrefabChild(setRow, "skin"));
		se.scaleTransform = setRow.transform;
		se.clothingMaterial = _material;
		se.unavailableClothing = s.collectorSets.unavailableClothing;
		s.setList = MakeList<UICollectorSetList, CollectorSet>(SceneParts.Child(r, "setList", new Vector3(0f, 0f, -2f)), setRow, new Bounds(Vector3.zero, new Vector3(8f, 10f, 1f)));
		s.setList.menu = s.outfitter;
		s.setList.info = SceneParts.Child(r, "setInfo", new Vector3(0f, 0f, -2f)).AddComponent<UIClothingInfo>();
		s.setList.info.contentBounds = new Bounds(Vector3.zero, new Vector3(8f, 2f, 1f));
		s.setList.background = s.setList.gameObject.AddComponent<SlicedMultiMesh>();
		s.setList.background.filters = new MeshFilter[0];
		s.setList.defaultHidden = true;
		s.outfitter.clothingLists = new UIListBase[] { hatList, s.setList };

		// The daily outfit's hub and the cards that show what a purchase gave.
		GameObject card = EngineHost.CreatePrefab("card");
		card.SetActive(false);
		UIClothingCard cc = card.AddComponent<UIClothingCard>();
		cc.image = Image(SceneParts.PrefabChild(card, "image"));
		cc.itemName = SceneParts.PrefabChild(card, "name").AddComponent<tk2dTextMesh>();
		s.receivedClothing = SceneParts.Child(r, "received", new Vector3(-20f, 0f, 0f)).AddComponent<UIReceivedClothing>();
		s.receivedClothing.cardPrefab = cc;
		s.receivedClothing.background = SceneParts.Tint(r, "cardBackground");
		s.receivedClothing.background.materialRenderer.sharedMaterial = _material;
		s.receivedClothing.nextButton = SceneParts.Widget<AnimateShownHidden>(r, "nextCard", Vector3.zero);

		s.dailyOutfit = SceneParts.Child(r, "daily", new Vector3(-20f, 0f, 0f)).AddComponent<UIDailyOutfit>();
		s.dailyOutfit.mannequin = Penguin(r);
		s.dailyOutfit.time = SceneParts.Text(r, "time", Vector3.zero);
		s.dailyOutfit.dailyOutfitTurntable = s.dailyOutfit.mannequin.transform;
		s.dailyOutfit.receivedClothing = s.receivedClothing;
		s.dailyOutfit.outfitText = SceneParts.Widget<AnimateShownHidden>(r, "outfitText", Vector3.zero);
		s.dailyOutfit.outfitBackground = SceneParts.Widget<AnimateShownHidden>(r, "outfitBackground", Vector3.zero);
		s.dailyOutfit.mannequinAnim = s.dailyOutfit.mannequin.gameObject.AddComponent<AnimateShownHidden>();
		s.dailyOutfit.buyButton = SceneParts.Widget<AnimateShownHidden>(r, "buy", Vector3.zero);
		s.dailyOutfit.buyText = SceneParts.Text(r, "buyText", Vector3.zero);

		s.customizer = SceneParts.Child(r, "customizer", Vector3.zero).AddComponent<CustomizationMenu>();
		s.customizer.hudCamera = s.hudCamera;
		s.customizer.mainCamera = roomCamera;
		s.customizer.hud = new AnimateShownHidden[0];
		s.customizer.hub = new AnimateShownHidden[0];
		s.customizer.hubPenguin = Penguin(r);
		s.customizer.dailyOutfit = s.dailyOutfit;
		s.customizer.outfitter = s.outfitter;
		s.customizer.transition = SceneParts.Child(r, "transition", Vector3.zero).AddComponent<UICustomizerTransition>();
		s.customizer.transition.transitionCamera = SceneParts.Child(r, "transitionCam", new Vector3(0f, 0f, -50f)).AddComponent<Camera>();
		s.customizer.transition.transitionPenguin = Penguin(r);

		// The coin store, parked a screen below the HUD by its Start; the list sits in front of
		// the store's background and fills the view with five entries.
		s.coinStore = SceneParts.Child(r, "coinStore", Vector3.zero).AddComponent<UICoinStore>();
		s.coinStore.hudCamera = s.hudCamera;
		s.coinStore.button = SceneParts.Widget<AnimateShownHidden>(r, "coinButton", Vector3.zero);
		s.coinStore.buffer = SceneParts.Child(r, "buffer", Vector3.zero).transform;
		s.coinStore.bufferAnim = SceneParts.Widget<AnimateShownHidden>(s.coinStore.buffer, "bufferAnim", Vector3.zero);
		s.coinStore.backgroundMaterial = _material;
		s.coinStore.padding = 1f;
		GameObject coin = EngineHost.CreatePrefab("coinPack");
		UICoinListElement ce = coin.AddComponent<UICoinListElement>();
		ce.contentBounds = new Bounds(Vector3.zero, new Vector3(6f, 2f, 1f));
		ce.title = SceneParts.PrefabChild(coin, "title").AddComponent<tk2dTextMesh>();
		ce.price = SceneParts.PrefabChild(coin, "price").AddComponent<tk2dTextMesh>();
		ce.scaleTransform = coin.transform;
		s.coinList = MakeList<UICoinList, StoreItem>(SceneParts.Child(s.coinStore.transform, "coinList", new Vector3(0f, 3f, -1f)), coin, new Bounds(new Vector3(0f, -3f, 0f), new Vector3(8f, 10f, 1f)));
		s.coinList.store = s.coinStore;
		s.coinStore.coinList = s.coinList;
		UIIAPBlocker blocker = SceneParts.Child(r, "iapBlocker", Vector3.zero).AddComponent<UIIAPBlocker>();
		blocker.blocker = blocker.gameObject.AddComponent<AnimateShownHidden>();

		s.options = SceneParts.Child(r, "options", Vector3.zero).AddComponent<UIOptionsMenu>();
		s.options.hudCamera = s.hudCamera;
		s.options.elements = new AnimateShownHidden[0];
		s.options.restoreButton = SceneParts.Widget<AnimateShownHidden>(r, "restore", Vector3.zero);
		s.options.controlsText = SceneParts.Text(r, "controlsText", Vector3.zero);
		s.options.soundText = SceneParts.Text(r, "soundText", Vector3.zero);
		s.options.restoreText = SceneParts.Text(r, "restoreText", Vector3.zero);

		s.menu = MainMenu(r, s.options);
		s.menu.hudCamera = s.hudCamera;
		s.menu.customizer = s.customizer;
		s.menu.map = SceneParts.Child(r, "map", Vector3.zero).AddComponent<MapMenu>();
		s.menu.map.enabled = false;
		s.menu.map.hudCamera = s.hudCamera;
		LooneyTunes iris = SceneParts.Child(r, "iris", Vector3.zero).AddComponent<LooneyTunes>();
		iris.irisCamera = s.hudCamera;

		root.SetActive(true);
		EngineHost.Frame();
		return s;
	}

	/// <summary>
	/// The menu controller as a new menu scene wakes it (Awake only; see the class summary).
	/// </summary>
	public static _TEMP_MainMenu MainMenu(Transform parent, UIOptionsMenu options)
	{
		GameObject go = SceneParts.Child(parent, "mainMenu", Vector3.zero);
		go.SetActive(false);
		_TEMP_MainMenu m = go.AddComponent<_TEMP_MainMenu>();
		m.enabled = false;
		m.options = options;
		go.SetActive(true);
		return m;
	}

	static L MakeList<L, TItem>(GameObject go, GameObject elementPrefab, Bounds bounds) where L : UIList<TItem>
	{
		L list = go.AddComponent<L>();
		list.elementPrefab = elementPrefab;
		list.bounds = bounds;
		list.orientation = ListOrientation.VERTICAL;
		return list;
	}

	static UIClothingImage Image(GameObject go)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = _material;
		return go.AddComponent<UIClothingImage>();
	}

	/// <summary>
	/// A Mannequin on a skinned mesh with no bones (the clothing data binds none).
	/// </summary>
	static Mannequin Penguin(Transform parent)
	{
		GameObject go = SceneParts.Child(parent, "penguin", Vector3.zero);
		SkinnedMeshRenderer mesh = go.AddComponent<SkinnedMeshRenderer>();
		mesh.sharedMaterial = _material;
		Mannequin m = go.AddComponent<Mannequin>();
		m.skinnedMesh = mesh;
		return m;
	}
}
