/*
 * Tests for dressing, collector sets, renaming, the daily outfit, the coin store and options, each
 * starting from a fresh CustomizerScene.Load. A test acquires wardrobe items, drives the UI either
 * by sending a button's message or by tapping a world position through the HUD camera, and then
 * checks both the progress data and what the scene shows. Most tests end with ProgressKeeper.Load,
 * which rereads saved progress, so they show that the change was written and not only held in
 * memory. Purchases fail unless GoogleIAB.approveNextPurchase was called first.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// J12 dressing, J14 the daily outfit's screen, J15 the coin store and J25 options, on what scene 1
/// holds (CustomizerScene). Buttons are driven by the messages they send, lists and labels by taps.
/// </summary>
public class CustomizerTests
{
	[Fact]
	public void ATappedItemAndANewNameChangeTheOutfitAndSurviveAReload()
	{
		CustomizerScene s = CustomizerScene.Load();
		// Item 2 is a hat, as the asserts on hat.id show.
		ProgressKeeper.wardrobe[2].Acquire();
		// What the map calls once its page has turned (_TEMP_MainMenu.ShowCustomizer), then the
		// hub's outfitter button.
		s.customizer.Show();
		s.customizer.ShowHud();
		s.customizer.gameObject.SendMessage("ShowOutfitter", SendMessageOptions.RequireReceiver);
		// Gives the show animations 60 frames to finish before the hat list is tapped.
		EngineHost.Frames(60);

		// The first cell of the hat list's first row holds the only owned hat.
		SceneParts.Tap(s.hudCamera, new Vector3(-3f, 1f, 0f));
		// Outfit 0 is the outfit the outfitter edits.
		Assert.Equal(2, ProgressKeeper.wardrobe.outfits[0].hat.id);
		Assert.Equal(2, s.outfitter.dressingRoom.penguin.hat.id);

		// The name label's 4x1 collider sits at y 4, and SetKeyboard then finishes the on-screen
		// keyboard with "Pebbles".
		SceneParts.Tap(s.hudCamera, new Vector3(0f, 4f, 0f));
		EngineHost.SetKeyboard("Pebbles", true);
		EngineHost.Frame();
		Assert.Equal("Pebbles", s.penguinName.textMesh.text);

		ProgressKeeper.Load();
		Assert.Equal(2, ProgressKeeper.wardrobe.outfits[0].hat.id);
		// After the reload the hat is counted as equipped once.
		Assert.Equal(1, ProgressKeeper.wardrobe[2].equipped);
		Assert.Equal("Pebbles", ProgressKeeper.wardrobe.outfits[0].name);
	}

	[Fact]
	public void AnItemWornElsewhereCannotBePutOnAndTappingAWornItemTakesItOff()
	{
		CustomizerScene s = CustomizerScene.Load();
		ClothingData cap = ProgressKeeper.wardrobe[2];
		cap.Acquire();
		// The only copy of the cap is worn by outfit 1, so outfit 0 cannot take it.
		ProgressKeeper.wardrobe.outfits[1].hat = cap;
		s.customizer.SnapShowHudAndOutfitter();
		EngineHost.Frame();

		SceneParts.Tap(s.hudCamera, new Vector3(-3f, 1f, 0f));
		Assert.Null(ProgressKeeper.wardrobe.outfits[0].hat);

		// A second copy leaves one free, so the next tap puts the cap on.
		cap.Acquire();
		SceneParts.Tap(s.hudCamera, new Vector3(-3f, 1f, 0f));
		Assert.Same(cap, ProgressKeeper.wardrobe.outfits[0].hat);
		SceneParts.Tap(s.hudCamera, new Vector3(-3f, 1f, 0f));
		Assert.Null(ProgressKeeper.wardrobe.outfits[0].hat);
		Assert.Null(s.outfitter.dressingRoom.penguin.hat);
		// The count stays at 1 because outfit 1 still wears the other copy.
		Assert.Equal(1, cap.equipped);
	}

	[Fact]
	public void OnlyASetWhosePiecesAreFreeIsOfferedAndEquippingItIsSaved()
	{
		CustomizerScene s = CustomizerScene.Load();
		// Items 2, 11 and 21 make up the Sporty set, including its torso, 11.
		ProgressKeeper.wardrobe[2].Acquire();
		ProgressKeeper.wardrobe[11].Acquire();
		ProgressKeeper.wardrobe[21].Acquire();
		s.customizer.SnapShowHudAndOutfitter();
		EngineHost.Frame();

		// Set 0 (Winter) wants a hat and a skin the player lacks; set 1 (Sporty) is all owned.
		s.collectorSets.gameObject.SendMessage("Select", SendMessageOptions.RequireReceiver);
		Assert.False(s.collectorSets.equipButton.activeSelf);
		s.collectorSets.gameObject.SendMessage("SelectNext", SendMessageOptions.RequireReceiver);
		Assert.True(s.collectorSets.equipButton.activeSelf);
		s.collectorSets.gameObject.SendMessage("EquipCurrent", SendMessageOptions.RequireReceiver);

		CollectorSet sporty = ProgressKeeper.wardrobe.collectorSets[1];
		Assert.True(ProgressKeeper.wardrobe.outfits[0].CollectorSetComplete(sporty));
		Assert.Equal(11, s.outfitter.dressingRoom.penguin.torso.id);
		// Once the set is worn, the equip button is hidden again.
		Assert.False(s.collectorSets.equipButton.activeSelf);

		ProgressKeeper.Load();
		Assert.True(ProgressKeeper.wardrobe.outfits[0].CollectorSetComplete(ProgressKeeper.wardrobe.collectorSets[1]));
	}

	[Fact]
	public void TheSetListShowsTheWardrobesSetsAndATappedCompleteSetIsPutOn()
	{
		CustomizerScene s = CustomizerScene.Load();
		ProgressKeeper.wardrobe[2].Acquire();
		ProgressKeeper.wardrobe[11].Acquire();
		ProgressKeeper.wardrobe[21].Acquire();
		s.customizer.SnapShowHudAndOutfitter();
		EngineHost.Frame();
		// Opens the set list's tab at x 2, y -20.
		SceneParts.Tap(s.hudCamera, new Vector3(2f, -20f, 0f));
		// Lets the list build and lay out its rows.
		EngineHost.Frames(60);
		UICollectorSetListElement[] rows = s.setList.GetComponentsInChildren<UICollectorSetListElement>();
		Assert.Equal(2, rows.Length);
		Assert.Equal("Winter", rows[0].setName.text);
		Assert.Equal("Sporty", rows[1].setName.text);

		// Winter (the top row) lacks its hat and skin; Sporty (the next) is all owned.
		SceneParts.Tap(s.hudCamera, new Vector3(0f, 4f, -2f));
		Assert.Null(ProgressKeeper.wardrobe.outfits[0].torso);
		SceneParts.Tap(s.hudCamera, new Vector3(0f, 2f, -2f));
		Assert.Equal(11, s.outfitter.dressingRoom.penguin.torso.id);
		ProgressKeeper.Load();
		Assert.True(ProgressKeeper.wardrobe.outfits[0].CollectorSetComplete(ProgressKeeper.wardrobe.collectorSets[1]));
	}

	[Fact]
	public void TheRenameButtonRenamesItsPenguinAndTheNameIsSaved()
	{
		CustomizerScene.Load();
		// The rename button acts on outfit 2, not on the outfit the outfitter is editing.
		UIPenguin penguin = new GameObject("penguin").AddComponent<UIPenguin>();
		penguin.outfitIndex = 2;
		UIRenameButton button = new GameObject("rename").AddComponent<UIRenameButton>();
		button.nameText = button.gameObject.AddComponent<tk2dTextMesh>();
		button.Show(penguin);

		button.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
		EngineHost.SetKeyboard("Waddles", true);
		EngineHost.Frame();
		Assert.Equal("Waddles", button.nameText.text);

		ProgressKeeper.Load();
		Assert.Equal("Waddles", ProgressKeeper.wardrobe.outfits[2].name);
	}

	[Fact]
	public void TheDailyOutfitScreenShowsTheSetAndGrantsItsPiecesOnlyWhenPaid()
	{
		CustomizerScene s = CustomizerScene.Load();
		// What the map calls once its page has turned (_TEMP_MainMenu.ShowCustomizer).
		s.customizer.Show();
		s.customizer.ShowHud();
		EngineHost.Frames(30);
		CollectorSet set = ProgressKeeper.wardrobe.dailyOutfit;
		Assert.Equal(set.torso.id, s.dailyOutfit.mannequin.torso.id);
		Assert.Equal(AdventureBeaksIAP.dailyOutfit.buyText, s.dailyOutfit.buyText.text);

		// With no approved purchase nothing is granted, and input is handed back.
		s.dailyOutfit.gameObject.SendMessage("OnBuyOutfitClicked", SendMessageOptions.RequireReceiver);
		Assert.Equal(0, set.torso.owned);
		Assert.True(InputManager.allowInput);

		GoogleIAB.approveNextPurchase();
		s.dailyOutfit.gameObject.SendMessage("OnBuyOutfitClicked", SendMessageOptions.RequireReceiver);
		EngineHost.Frames(30);
		Assert.Equal(1, set.hat.owned);
		Assert.Equal(1, set.torso.owned);
		Assert.Equal(1, set.accessory.owned);
		UIClothingCard[] cards = s.receivedClothing.GetComponentsInChildren<UIClothingCard>();
		// One card for each piece granted: hat, torso and accessory.
		Assert.Equal(3, cards.Length);
		Assert.Equal(set.hat.displayName, cards[0].itemName.text);

		ProgressKeeper.Load();
		Assert.Equal(1, ProgressKeeper.wardrobe[set.torso.id].owned);
	}

	[Fact]
	public void TheCoinStoreListsThePacksAndATappedPackGrantsCoinsOnlyWhenPaid()
	{
		CustomizerScene s = CustomizerScene.Load();
		s.coinStore.Show();
		EngineHost.Frames(60);
		UICoinListElement[] packs = s.coinList.GetComponentsInChildren<UICoinListElement>();
		for (int i = 0; i < AdventureBeaksIAP.coinPacks.Length; i++)
		{
			Assert.Equal(AdventureBeaksIAP.coinPacks[i].title, packs[i].title.text);
			Assert.Equal(AdventureBeaksIAP.coinPacks[i].buyText, packs[i].price.text);
		}

		// The first pack fills the top 2 units of the list.
		Vector3 first = s.coinList.transform.position + new Vector3(0f, 1f, 0f);
		int coins = ProgressKeeper.coins;
		// Without approval a tap leaves the coin count unchanged.
		SceneParts.Tap(s.hudCamera, first);
		Assert.Equal(coins, ProgressKeeper.coins);
		Assert.True(InputManager.allowInput);

		GoogleIAB.approveNextPurchase();
		SceneParts.Tap(s.hudCamera, first);
		// The first pack grants 5000 coins.
		Assert.Equal(coins + 5000, ProgressKeeper.coins);
	}

	[Fact]
	public void ChosenControlsReachTheNextGameAndSoundPersistsAndRestoreReportsBack()
	{
		CustomizerScene s = CustomizerScene.Load();
		s.options.Show();
		// One toggle each switches the controls to TAP and mutes the sound.
		s.options.gameObject.SendMessage("ToggleControls", SendMessageOptions.RequireReceiver);
		s.options.gameObject.SendMessage("ToggleSound", SendMessageOptions.RequireReceiver);
		Assert.Equal(0f, AudioListener.volume);
		s.options.gameObject.SendMessage("RestorePurchases", SendMessageOptions.RequireReceiver);
		Assert.True(s.options.restoredPurchases);
		Assert.Equal("purchases restored", s.options.restoreText.text);

		// The level menu's Play (UILevelMenu.onPlayClicked).
		s.menu.PlayGame();
		Assert.Equal(ControlScheme.TAP, PlayerInput.controlScheme);
		EngineHost.Frames(90);
		// Ninety frames are enough for scene 2 to load.
		Assert.Equal(2, Application.loadedLevel);

		// A restart: the next menu reads both settings back.
		EngineHost.Reset();
		// Sets the volume back to 1 so the check below shows the menu restored the saved 0.
		AudioListener.volume = 1f;
		UIOptionsMenu options = new GameObject("options").AddComponent<UIOptionsMenu>();
		// Waking a new menu with Awake only is what reads both settings back.
		CustomizerScene.MainMenu(null, options);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(ControlScheme.TAP, options.controls);
	}
}
