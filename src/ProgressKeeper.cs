/*
 * Holds the player's persistent progress as static state behind one scene-surviving component:
 * currencies, power-up counts and unlock flags, review and purchase flags, play time, and the
 * world, wardrobe, store, name and stats subsystems. Initialize creates the component, runs Load
 * and then attaches the purchase handlers that credit rewards; Clear wipes storage and detaches
 * those same handlers. Load builds each subsystem and reads the fields either from the older prefs
 * store or from the save file, moving prefs data into the file when needed. It then grants
 * level-based unlocks and repairs the subsystems. Save pushes every subsystem and the fields into
 * the save file, and writes it to disk only when asked, as pause, quit and the store purchase
 * callback do.
 */
using System;
using UnityEngine;

public class ProgressKeeper : MonoBehaviour
{
	/// <summary>
	/// Name passed to the save file object on the first Load; changing it points Load at a
	/// different store.
	/// </summary>
	public const string saveFileName = "countCockula";

	public const string artifactsPath = "Artifacts";

	/// <summary>
	/// Persistence key strings shared by the save file and the prefs store; renaming one leaves the
	/// old saved value unread, and the loader then falls back to its default.
	/// </summary>
	public const string startTimeKey = "startTime";

	public const string playTimeKey = "playTime";

	public const string coinsKey = "cC";

	public const string keysKey = "kK";

	public const string totalCoinsKey = "totalCoinsKey";

	public const string totalKeysKey = "totalyKeysKey";

	public const string coinMagnetsKey = "coinMK";

	public const string powerBeaksKey = "powerBK";

	public const string artifactRadarsKey = "artifactRK";

	public const string coinMagnetsUnlockedKey = "coinMUnlockedK";

	public const string powerBeaksUnlockedKey = "powerBUnlockedK";

	public const string artifactRadarsUnlockedKey = "artifactRUnlockedK";

	public const string continuesKey = "contK";

	public const string continuesUnlockedKey = "contUnlockedK";

	public const string mapGateKey = "mGk";

	public const string purchasedPenguinsKey = "pPK";

	public const string seenIntroKey = "sInt";

	public const string installVersionKey = "installVersion";

	public const string versionKey = "version";

	public const string reviewedAppKey = "reviewedApp";

	public const string gaveReviewBribeKey = "gaveReviewBribe";

	public const string winsThisVersionKey = "winsThisVersion";

	public const string madePurchaseKey = "madePurchase";

	/// <summary>
	/// Install version that turns on artifact-based penguin unlocks; artifactPenguins compares
	/// installVersion with this exact string.
	/// </summary>
	public const string artifactPenguinVersion = "1.0";

	/// <summary>
	/// Coin rewards credited by the handlers below; COIN_AMOUNT_0 to COIN_AMOUNT_2 go with coin
	/// packs 0 to 2.
	/// </summary>
	public const int SOCIAL_AMOUNT = 1000;

	public const int VIDEO_AMOUNT = 300;

	public const int COIN_AMOUNT_0 = 5000;

	public const int COIN_AMOUNT_1 = 50000;

	public const int COIN_AMOUNT_2 = 150000;

	public const int POWERUP_AMOUNT = 3;

	public const int CONTINUE_AMOUNT = 5;

	/// <summary>
	/// Outfits below this index are counted as owned without being checked, and penguinCosts starts
	/// here, so outfit 5 costs penguinCosts[0].
	/// </summary>
	public const int startingPenguins = 5;

	public const int maxPenguins = 10;

	/// <summary>
	/// Level indices inside world 1 whose passed flag gates recording, the review prompts and the
	/// one-time power-up grants in Load.
	/// </summary>
	public const int KAMCORD_LEVEL = 3;

	public const int REVIEW_LEVEL = 3;

	public const int CONTINUE_LEVEL = 2;

	public const int RADAR_LEVEL = 4;

	public const int MAGNET_LEVEL = 5;

	public const int POWERBEAK_LEVEL = 6;

	/// <summary>
	/// Shared by every static method; created once in Load and kept by Clear, which only empties
	/// it.
	/// </summary>
	protected static ObfuscatedFile _saveFile;

	/// <summary>
	/// Fractional-second accumulator that Update turns into whole playTime ticks.
	/// </summary>
	protected float _seconds;

	/// <summary>
	/// Makes Initialize run once; Clear sets it back to false so a later Initialize runs again.
	/// </summary>
	protected static bool _initialized;

	/// <summary>
	/// Artifact totals needed for outfits 5, 6 and 7 when artifact penguins are on; outfits past
	/// this table cannot be earned with artifacts.
	/// </summary>
	protected static readonly int[] penguinCosts = new int[] { 4, 8, 19 };

	public static WorldRegistry worldRegistry
	{
		get;
		protected set;
	}

	public static SocialProgress socialProgress
	{
		get;
		protected set;
	}

	public static Wardrobe wardrobe
	{
		get;
		protected set;
	}

	public static ClothingStoreManager clothingStore
	{
		get;
		protected set;
	}

	public static PenguinNames penguinNames
	{
		get;
		protected set;
	}

	public static StatCollector statCollector
	{
		get;
		protected set;
	}

	/// <summary>
	/// Loaded from storage, or set to the current UTC time when nothing is stored, so a fresh
	/// install starts elapsedInstallTime near zero.
	/// </summary>
	public static DateTime startTime
	{
		get;
		protected set;
	}

	public static int elapsedInstallTime
	{
		get
		{
			// The cast truncates toward zero; e.g. 90.9 seconds since startTime yields 90.
			return (int)DateTime.UtcNow.Subtract(ProgressKeeper.startTime).TotalSeconds;
		}
	}

	/// <summary>
	/// Whole seconds counted by Update while the component runs, stored under playTimeKey.
	/// </summary>
	public static int playTime
	{
		get;
		protected set;
	}

	public static int coins
	{
		get;
		protected set;
	}

	public static int keys
	{
		get;
		protected set;
	}

	/// <summary>
	/// Lifetime totals: AddCoins and AddKeys raise them, while RemoveCoins, UseKey, clothing
	/// purchases and NewGamePlus never lower them.
	/// </summary>
	public static int totalCoins
	{
		get;
		protected set;
	}

	public static int totalKeys
	{
		get;
		protected set;
	}

	public static int coinMagnets
	{
		get;
		protected set;
	}

	public static int powerBeaks
	{
		get;
		protected set;
	}

	public static int artifactRadars
	{
		get;
		protected set;
	}

	/// <summary>
	/// Each unlocked flag turns true on the first Add call of its kind; apart from the load methods
	/// reading stored values, nothing in this class sets one back to false.
	/// </summary>
	public static bool coinMagnetsUnlocked
	{
		get;
		protected set;
	}

	public static bool powerBeaksUnlocked
	{
		get;
		protected set;
	}

	public static bool artifactRadarsUnlocked
	{
		get;
		protected set;
	}

	public static int continues
	{
		get;
		protected set;
	}

	public static bool continuesUnlocked
	{
		get;
		protected set;
	}

	public static bool seenIntro
	{
		get;
		protected set;
	}

	public static string installVersion
	{
		get;
		protected set;
	}

	public static string version
	{
		get;
		protected set;
	}

	public static bool reviewedApp
	{
		get;
		protected set;
	}

	public static bool gaveReviewBribe
	{
		get;
		protected set;
	}

	/// <summary>
	/// Counts WinLevel calls since the last version change; OnNewVersionInstalled resets it to
	/// zero.
	/// </summary>
	public static int winsThisVersion
	{
		get;
		protected set;
	}

	public static bool madePurchase
	{
		get;
		protected set;
	}

	public static bool recordingUnlocked
	{
		get
		{
			// worldRegistry[1][KAMCORD_LEVEL] is indexed as world then level; the review checks
			// hinge on the same level (REVIEW_LEVEL) being passed.
			return ProgressKeeper.worldRegistry[1][ProgressKeeper.KAMCORD_LEVEL].passed;
		}
	}

	/// <summary>
	/// Keeps prompting until ReviewApp sets reviewedApp; the flag is reset when a new version is
	/// detected, so each version can ask again.
	/// </summary>
	public static bool askForReview
	{
		get
		{
			return !ProgressKeeper.reviewedApp && ProgressKeeper.worldRegistry[1][ProgressKeeper.REVIEW_LEVEL].passed;
		}
	}

	/// <summary>
	/// True only with at least two wins in the current version, REVIEW_LEVEL passed and no reward
	/// given yet for this version; e.g. winsThisVersion 1 keeps it false.
	/// </summary>
	public static bool shouldGiveReviewBribe
	{
		get
		{
			return !ProgressKeeper.gaveReviewBribe && ProgressKeeper.winsThisVersion >= 2 && ProgressKeeper.worldRegistry[1][ProgressKeeper.REVIEW_LEVEL].passed;
		}
	}

	public static bool powerupsUnlocked
	{
		get
		{
			return ProgressKeeper.coinMagnetsUnlocked || ProgressKeeper.powerBeaksUnlocked || ProgressKeeper.artifactRadarsUnlocked;
		}
	}

	/// <summary>
	/// Counts the starting penguins as owned, then adds each unlocked outfit from index
	/// startingPenguins on; e.g. ten outfits with 5 and 8 unlocked gives 7.
	/// </summary>
	public static int penguins
	{
		get
		{
			int count = ProgressKeeper.startingPenguins;
			for (int i = ProgressKeeper.startingPenguins; i < ProgressKeeper.wardrobe.outfits.Length; i++)
			{
				if (ProgressKeeper.wardrobe.outfits[i].unlocked)
				{
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Only installs whose stored installVersion equals artifactPenguinVersion earn penguins with
	/// artifacts; the others get null or -1 from the methods below.
	/// </summary>
	public static bool artifactPenguins
	{
		get
		{
			return ProgressKeeper.installVersion == ProgressKeeper.artifactPenguinVersion;
		}
	}

	/// <summary>
	/// Raised with no arguments after the value changes, by AddKeys and UseKey, AddCoins and
	/// RemoveCoins, and the penguin unlock methods; listeners read the new value from the static
	/// properties.
	/// </summary>
	public static event Action keysChanged;

	public static event Action coinsChanged;

	public static event Action penguinsChanged;

	/// <summary>
	/// Writes to disk only when the app is being paused, not when it resumes.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			ProgressKeeper.Save(true);
		}
	}

	private void OnApplicationQuit()
	{
		ProgressKeeper.Save(true);
	}

	/// <summary>
	/// Advances playTime by at most one second per frame; a long frame leaves the excess in
	/// _seconds, e.g. deltaTime 2.5 gives one tick now with 1.5 left and another tick next frame.
	/// The daily outfit and the store are also ticked every frame.
	/// </summary>
	private void Update()
	{
		this._seconds += Time.deltaTime;
		if (this._seconds >= 1f)
		{
			this._seconds -= 1f;
			ProgressKeeper.playTime++;
		}
		ProgressKeeper.wardrobe.UpdateDailyOutfit();
		ProgressKeeper.clothingStore.Update();
	}

	/// <summary>
	/// Does nothing after the first call until Clear runs. The host object survives scene loads so
	/// Update, pause and quit keep firing; Load runs before any purchase handler is attached, so
	/// the wardrobe and other subsystems exist when a handler fires.
	/// </summary>
	public static void Initialize()
	{
		if (ProgressKeeper._initialized)
		{
			return;
		}
		ProgressKeeper._initialized = true;
		GameObject gameObject = new GameObject("_ProgressKeeper");
		ProgressKeeper progressKeeper = gameObject.AddComponent<ProgressKeeper>();
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		ProgressKeeper.Load();
		// Each handler is a static method, so Clear can detach it by building an equal delegate
		// from the same method.
		AdventureBeaksIAP.coinPacks[0].onPurchased += new Action(ProgressKeeper.OnCoins0Purchased);
		AdventureBeaksIAP.coinPacks[1].onPurchased += new Action(ProgressKeeper.OnCoins1Purchased);
		AdventureBeaksIAP.coinPacks[2].onPurchased += new Action(ProgressKeeper.OnCoins2Purchased);
		AdventureBeaksIAP.magnet.onPurchased += new Action(ProgressKeeper.OnMagnetPurchased);
		AdventureBeaksIAP.radar.onPurchased += new Action(ProgressKeeper.OnRadarPurchased);
		AdventureBeaksIAP.powerBeak.onPurchased += new Action(ProgressKeeper.OnPowerBeakPurchased);
		AdventureBeaksIAP.continueToken.onPurchased += new Action(ProgressKeeper.OnContinuePurchased);
		AdventureBeaksIAP.facebook.onPurchased += new Action(ProgressKeeper.OnFacebook);
		AdventureBeaksIAP.twitter.onPurchased += new Action(ProgressKeeper.OnTwitter);
		AdventureBeaksIAP.vungle.onPurchased += new Action(ProgressKeeper.OnVungle);
		AdventureBeaksIAP.penguins.onPurchased += new Action(ProgressKeeper.OnPenguinUnlockPurchased);
		AdventureBeaksIAP.dailyOutfit.onPurchased += new Action(ProgressKeeper.OnDailyOutfitPurchased);
		GRInAppPurchase.OnItemPurchased += new Action<bool>(ProgressKeeper.OnItemPurchased);
		ProgressKeeper.socialProgress = new SocialProgress(progressKeeper);
	}

	/// <summary>
	/// Subsystems stage their progress first, then SaveData copies these static fields into the
	/// save file object; this method calls _saveFile.Save only when saveFiles is true.
	/// </summary>
	public static void Save(bool saveFiles = false)
	{
		ProgressKeeper.worldRegistry.SaveProgress(saveFiles);
		ProgressKeeper.wardrobe.SaveProgress(saveFiles);
		ProgressKeeper.clothingStore.SaveProgress(saveFiles);
		ProgressKeeper.statCollector.SaveProgress();
		ProgressKeeper.SaveData();
		if (saveFiles)
		{
			ProgressKeeper._saveFile.Save();
		}
	}

	/// <summary>
	/// Creates the save file object on the first call only. When the prefs store still holds a
	/// version entry, the fields and subsystems are read from prefs and then moved into the file by
	/// SwapSaveFile; otherwise everything comes from the file.
	/// </summary>
	public static void Load()
	{
		if (ProgressKeeper._saveFile == null)
		{
			ProgressKeeper._saveFile = new ObfuscatedFile(ProgressKeeper.saveFileName);
		}
		// The default "none" tells a missing entry apart from any stored version string.
		bool fromPrefs = ObfuscatedPrefs.GetString(ProgressKeeper.versionKey, "none") != "none";
		ProgressKeeper.penguinNames = PenguinNames.Load();
		ProgressKeeper.penguinNames.LoadProgress();
		ProgressKeeper.statCollector = new StatCollector();
		ProgressKeeper.statCollector.statsEnabled = true;
		ProgressKeeper.statCollector.LoadProgress();
		ProgressKeeper.worldRegistry = WorldRegistry.LoadRegistry();
		ProgressKeeper.worldRegistry.LoadProgress(fromPrefs);
		ProgressKeeper.wardrobe = Wardrobe.Load();
		ProgressKeeper.wardrobe.LoadProgress(fromPrefs);
		ProgressKeeper.clothingStore = ClothingStoreManager.Load();
		ProgressKeeper.clothingStore.LoadProgress(fromPrefs);
		ProgressKeeper.LoadData(fromPrefs);
		// Migration runs after every subsystem has loaded, so the final Save in SwapSaveFile
		// writes their prefs-sourced values into the file.
		if (fromPrefs)
		{
			ProgressKeeper.SwapSaveFile();
		}
		// A missing version loads as the current string, so a brand-new install skips this reset.
		if (ProgressKeeper.version != "1.2.6")
		{
			ProgressKeeper.OnNewVersionInstalled();
		}
		// Grants one of each item whose unlock level in world 1 is passed but whose flag is still
		// false; e.g. level 2 passed with continuesUnlocked false gives one continue and sets the
		// flag, which stops a repeat on the next Load.
		bool granted = false;
		if (!ProgressKeeper.continuesUnlocked && ProgressKeeper.worldRegistry[1][ProgressKeeper.CONTINUE_LEVEL].passed)
		{
			ProgressKeeper.AddContinues(1);
			granted = true;
		}
		if (!ProgressKeeper.artifactRadarsUnlocked && ProgressKeeper.worldRegistry[1][ProgressKeeper.RADAR_LEVEL].passed)
		{
			ProgressKeeper.AddArtifactRadars(1);
			granted = true;
		}
		if (!ProgressKeeper.coinMagnetsUnlocked && ProgressKeeper.worldRegistry[1][ProgressKeeper.MAGNET_LEVEL].passed)
		{
			ProgressKeeper.AddCoinMagnets(1);
			granted = true;
		}
		if (!ProgressKeeper.powerBeaksUnlocked && ProgressKeeper.worldRegistry[1][ProgressKeeper.POWERBEAK_LEVEL].passed)
		{
			ProgressKeeper.AddPowerBeaks(1);
			granted = true;
		}
		// Touches disk only when at least one grant happened.
		if (granted)
		{
			ProgressKeeper._saveFile.Save();
		}
		// Repair runs last, after any migration and grants.
		ProgressKeeper.worldRegistry.Repair();
		ProgressKeeper.wardrobe.Repair();
		ProgressKeeper.clothingStore.Repair();
	}

	/// <summary>
	/// Empties wardrobe and world progress, the save file and all PlayerPrefs, then detaches every
	/// handler Initialize attached and lets Initialize run again. The static fields keep their
	/// in-memory values.
	/// </summary>
	public static void Clear()
	{
		ProgressKeeper.wardrobe.Clear();
		ProgressKeeper.wardrobe.SaveProgress(true);
		ProgressKeeper.worldRegistry.ClearProgress();
		ProgressKeeper._saveFile.Clear();
		PlayerPrefs.DeleteAll();
		ProgressKeeper._initialized = false;
		AdventureBeaksIAP.coinPacks[0].onPurchased -= new Action(ProgressKeeper.OnCoins0Purchased);
		AdventureBeaksIAP.coinPacks[1].onPurchased -= new Action(ProgressKeeper.OnCoins1Purchased);
		AdventureBeaksIAP.coinPacks[2].onPurchased -= new Action(ProgressKeeper.OnCoins2Purchased);
		AdventureBeaksIAP.magnet.onPurchased -= new Action(ProgressKeeper.OnMagnetPurchased);
		AdventureBeaksIAP.radar.onPurchased -= new Action(ProgressKeeper.OnRadarPurchased);
		AdventureBeaksIAP.powerBeak.onPurchased -= new Action(ProgressKeeper.OnPowerBeakPurchased);
		AdventureBeaksIAP.continueToken.onPurchased -= new Action(ProgressKeeper.OnContinuePurchased);
		AdventureBeaksIAP.facebook.onPurchased -= new Action(ProgressKeeper.OnFacebook);
		AdventureBeaksIAP.twitter.onPurchased -= new Action(ProgressKeeper.OnTwitter);
		AdventureBeaksIAP.vungle.onPurchased -= new Action(ProgressKeeper.OnVungle);
		AdventureBeaksIAP.penguins.onPurchased -= new Action(ProgressKeeper.OnPenguinUnlockPurchased);
		AdventureBeaksIAP.dailyOutfit.onPurchased -= new Action(ProgressKeeper.OnDailyOutfitPurchased);
		GRInAppPurchase.OnItemPurchased -= new Action<bool>(ProgressKeeper.OnItemPurchased);
	}

	/// <summary>
	/// Adds to both the spendable balance and the lifetime total, then notifies listeners.
	/// </summary>
	public static void AddCoins(int amount)
	{
		ProgressKeeper.coins += amount;
		ProgressKeeper.totalCoins += amount;
		if (ProgressKeeper.coinsChanged != null)
		{
			ProgressKeeper.coinsChanged();
		}
	}

	/// <summary>
	/// Lowers only the spendable balance and makes no balance check, so the caller decides whether
	/// the amount is affordable.
	/// </summary>
	public static void RemoveCoins(int amount)
	{
		ProgressKeeper.coins -= amount;
		if (ProgressKeeper.coinsChanged != null)
		{
			ProgressKeeper.coinsChanged();
		}
	}

	public static void AddKeys(int amount)
	{
		ProgressKeeper.keys += amount;
		ProgressKeeper.totalKeys += amount;
		if (ProgressKeeper.keysChanged != null)
		{
			ProgressKeeper.keysChanged();
		}
	}

	/// <summary>
	/// Returns false and raises no event when no key is left; otherwise consumes one key and
	/// notifies.
	/// </summary>
	public static bool UseKey()
	{
		if (ProgressKeeper.keys <= 0)
		{
			return false;
		}
		ProgressKeeper.keys--;
		if (ProgressKeeper.keysChanged != null)
		{
			ProgressKeeper.keysChanged();
		}
		return true;
	}

	/// <summary>
	/// The first grant of any amount, even zero, sets the unlocked flag; power beaks, radars and
	/// continues follow the same pattern.
	/// </summary>
	public static void AddCoinMagnets(int amount)
	{
		if (!ProgressKeeper.coinMagnetsUnlocked)
		{
			ProgressKeeper.coinMagnetsUnlocked = true;
		}
		ProgressKeeper.coinMagnets += amount;
	}

	/// <summary>
	/// Like the other Use methods, returns false with the count unchanged when nothing is left, and
	/// raises no event.
	/// </summary>
	public static bool UseCoinMagnet()
	{
		if (ProgressKeeper.coinMagnets <= 0)
		{
			return false;
		}
		ProgressKeeper.coinMagnets--;
		return true;
	}

	public static void AddPowerBeaks(int amount)
	{
		if (!ProgressKeeper.powerBeaksUnlocked)
		{
			ProgressKeeper.powerBeaksUnlocked = true;
		}
		ProgressKeeper.powerBeaks += amount;
	}

	public static bool UsePowerBeak()
	{
		if (ProgressKeeper.powerBeaks <= 0)
		{
			return false;
		}
		ProgressKeeper.powerBeaks--;
		return true;
	}

	public static void AddArtifactRadars(int amount)
	{
		if (!ProgressKeeper.artifactRadarsUnlocked)
		{
			ProgressKeeper.artifactRadarsUnlocked = true;
		}
		ProgressKeeper.artifactRadars += amount;
	}

	public static bool UseArtifactRadar()
	{
		if (ProgressKeeper.artifactRadars <= 0)
		{
			return false;
		}
		ProgressKeeper.artifactRadars--;
		return true;
	}

	public static void AddContinues(int amount)
	{
		if (!ProgressKeeper.continuesUnlocked)
		{
			ProgressKeeper.continuesUnlocked = true;
		}
		ProgressKeeper.continues += amount;
	}

	public static bool UseContinue()
	{
		if (ProgressKeeper.continues <= 0)
		{
			return false;
		}
		ProgressKeeper.continues--;
		return true;
	}

	/// <summary>
	/// Gate states live only in the save file, under mapGateKey followed by the gate id; a gate
	/// with no stored value reads as 0.
	/// </summary>
	public static int GetGateStatus(string id)
	{
		return ProgressKeeper._saveFile.GetInt(ProgressKeeper.mapGateKey + id, 0);
	}

	/// <summary>
	/// Status 2 is the value reported to analytics and stats as a gate unlock. It is refused only
	/// when the gate has a purchase id, that item is not purchased and the gate's world has fewer
	/// collected artifacts than the gate needs, so a gate with an empty purchase id is accepted.
	/// Accepted states are written to disk at once.
	/// </summary>
	public static bool SetGateStatus(UIMapGate gate, int status)
	{
		if (status == 2)
		{
			if (!string.IsNullOrEmpty(gate.iapId) && !GRInAppPurchase.items[gate.iapId].purchased && ProgressKeeper.worldRegistry[gate.worldIndex].CollectedArtifacts() < gate.artifacts)
			{
				return false;
			}
			GRAnalytics.GateUnlocked(gate.artifacts);
			ProgressKeeper.statCollector.GateUnlocked(gate.id);
		}
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.mapGateKey + gate.id, status);
		ProgressKeeper._saveFile.Save();
		return true;
	}

	/// <summary>
	/// Returns the name of the first locked outfit, from index startingPenguins on, that the
	/// artifact total pays for, without unlocking it; null when none qualifies or artifact penguins
	/// are off. E.g. 10 artifacts with outfits 5 to 7 locked returns outfit 5's name.
	/// </summary>
	public static string CheckUnlockPenguins()
	{
		if (!ProgressKeeper.artifactPenguins)
		{
			return null;
		}
		int artifacts = ProgressKeeper.worldRegistry.TotalCollectedArtifacts();
		string result = null;
		for (int i = ProgressKeeper.startingPenguins; i < ProgressKeeper.wardrobe.outfits.Length; i++)
		{
			if (!ProgressKeeper.wardrobe.outfits[i].unlocked)
			{
				// Stops at the first locked outfit past penguinCosts, since such outfits have no
				// artifact price.
				int costIndex = i - ProgressKeeper.startingPenguins;
				if (costIndex >= ProgressKeeper.penguinCosts.Length)
				{
					break;
				}
				if (artifacts >= ProgressKeeper.penguinCosts[costIndex])
				{
					result = ProgressKeeper.wardrobe.outfits[i].name;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Unlocks every locked outfit the artifact total covers, not just the first, and raises
	/// penguinsChanged once if any changed; e.g. 9 artifacts with outfits 5 to 7 locked unlocks 5
	/// (cost 4) and 6 (cost 8) but not 7 (cost 19).
	/// </summary>
	public static void RefreshPenguins()
	{
		if (!ProgressKeeper.artifactPenguins)
		{
			return;
		}
		int artifacts = ProgressKeeper.worldRegistry.TotalCollectedArtifacts();
		bool unlocked = false;
		for (int i = ProgressKeeper.startingPenguins; i < ProgressKeeper.wardrobe.outfits.Length; i++)
		{
			if (!ProgressKeeper.wardrobe.outfits[i].unlocked)
			{
				int costIndex = i - ProgressKeeper.startingPenguins;
				if (costIndex >= ProgressKeeper.penguinCosts.Length)
				{
					break;
				}
				if (artifacts >= ProgressKeeper.penguinCosts[costIndex])
				{
					unlocked = true;
					ProgressKeeper.wardrobe.outfits[i].Unlock();
				}
			}
		}
		if (unlocked && ProgressKeeper.penguinsChanged != null)
		{
			ProgressKeeper.penguinsChanged();
		}
	}

	/// <summary>
	/// Returns -1 when artifact penguins are off or the index is past the table, 0 for starting
	/// penguins, else the artifact cost; e.g. index 6 gives penguinCosts[1], which is 8.
	/// </summary>
	public static int PenguinCost(int index)
	{
		if (!ProgressKeeper.artifactPenguins)
		{
			return -1;
		}
		int costIndex = index - ProgressKeeper.startingPenguins;
		if (costIndex < 0)
		{
			return 0;
		}
		if (costIndex >= ProgressKeeper.penguinCosts.Length)
		{
			return -1;
		}
		return ProgressKeeper.penguinCosts[costIndex];
	}

	/// <summary>
	/// Returns null when the price is above the balance; an equal balance is enough. Otherwise it
	/// deducts the coins directly, acquires the tier's current item and returns it as a one-element
	/// array, and sends analytics only when seen is true.
	/// </summary>
	public static ClothingData[] PurchaseClothingTier(ClothingStoreTier t, bool seen)
	{
		if (t.coins > ProgressKeeper.coins)
		{
			return null;
		}
		ProgressKeeper.coins -= t.coins;
		ClothingData[] array = new ClothingData[1];
		array[0] = ProgressKeeper.wardrobe[t.currentItemId];
		array[0].Acquire();
		ProgressKeeper.statCollector.PurchaseClothingPackage(t.name);
		if (seen)
		{
			GRAnalytics.ClothingItemPurchased(array[0].clothingName);
		}
		return array;
	}

	/// <summary>
	/// Counts store items whose price is at or below the current balance.
	/// </summary>
	public static int AvailableClothingItems()
	{
		int count = 0;
		for (int i = 0; i < ProgressKeeper.clothingStore.items.Length; i++)
		{
			if (ProgressKeeper.clothingStore.items[i].coins <= ProgressKeeper.coins)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Sets the flag before opening the store review page, so askForReview turns false once this is
	/// called.
	/// </summary>
	public static void ReviewApp()
	{
		ProgressKeeper.reviewedApp = true;
		EtceteraAndroid.openReviewPageInPlayStore(false);
	}

	/// <summary>
	/// Random.Range with int bounds leaves out the upper bound, so any common hat index from 0 to
	/// Length-1 can be picked; the flag is set and written to disk at once, so the reward goes out
	/// once per version.
	/// </summary>
	public static ClothingData GiveReviewBribe()
	{
		ProgressKeeper.gaveReviewBribe = true;
		ClothingData clothingData = ProgressKeeper.wardrobe.hats.common[UnityEngine.Random.Range(0, ProgressKeeper.wardrobe.hats.common.Length)];
		clothingData.Acquire();
		ProgressKeeper.Save(true);
		return clothingData;
	}

	/// <summary>
	/// Opens a prefilled feedback mail composer with an empty body.
	/// </summary>
	public static void OpenFeedbackEmail()
	{
		EtceteraAndroid.showEmailComposer("contact@studio.example", "Adventure Beaks Feedback", string.Empty, false);
	}

	public static void WinLevel()
	{
		ProgressKeeper.winsThisVersion++;
	}

	/// <summary>
	/// Clears keys, the five listed gate entries and world progress, keeps coins, power-ups and
	/// outfits, and then writes everything to disk.
	/// </summary>
	public static void NewGamePlus()
	{
		ProgressKeeper.keys = 0;
		string key = ProgressKeeper.mapGateKey + "gate_0";
		string key2 = ProgressKeeper.mapGateKey + "gate_1";
		string key3 = ProgressKeeper.mapGateKey + "gate_3";
		string key4 = ProgressKeeper.mapGateKey + "gate_4";
		string key5 = ProgressKeeper.mapGateKey + "gate_5";
		ProgressKeeper._saveFile.SetInt(key, 0);
		ProgressKeeper._saveFile.SetInt(key2, 0);
		ProgressKeeper._saveFile.SetInt(key3, 0);
		ProgressKeeper._saveFile.SetInt(key4, 0);
		ProgressKeeper._saveFile.SetInt(key5, 0);
		ProgressKeeper.worldRegistry.ClearProgress();
		ProgressKeeper.SaveData();
		ProgressKeeper.Save(true);
	}

	/// <summary>
	/// Resets the per-version review and win state, stamps the current version string and writes
	/// the file.
	/// </summary>
	protected static void OnNewVersionInstalled()
	{
		ProgressKeeper.reviewedApp = false;
		ProgressKeeper.gaveReviewBribe = false;
		ProgressKeeper.winsThisVersion = 0;
		ProgressKeeper.version = "1.2.6";
		ProgressKeeper._saveFile.Save();
	}

	/// <summary>
	/// Mirrors the two load methods key for key; a field added here must also be read in both of
	/// them, or it falls back to its default on every Load.
	/// </summary>
	protected static void SaveData()
	{
		ProgressKeeper._saveFile.SetDateTime(ProgressKeeper.startTimeKey, ProgressKeeper.startTime);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.playTimeKey, ProgressKeeper.playTime);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.coinsKey, ProgressKeeper.coins);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.keysKey, ProgressKeeper.keys);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.totalCoinsKey, ProgressKeeper.totalCoins);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.totalKeysKey, ProgressKeeper.totalKeys);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.coinMagnetsKey, ProgressKeeper.coinMagnets);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.powerBeaksKey, ProgressKeeper.powerBeaks);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.artifactRadarsKey, ProgressKeeper.artifactRadars);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.coinMagnetsUnlockedKey, ProgressKeeper.coinMagnetsUnlocked);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.powerBeaksUnlockedKey, ProgressKeeper.powerBeaksUnlocked);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.artifactRadarsUnlockedKey, ProgressKeeper.artifactRadarsUnlocked);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.continuesKey, ProgressKeeper.continues);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.continuesUnlockedKey, ProgressKeeper.continuesUnlocked);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.seenIntroKey, ProgressKeeper.seenIntro);
		ProgressKeeper._saveFile.SetString(ProgressKeeper.versionKey, ProgressKeeper.version);
		ProgressKeeper._saveFile.SetString(ProgressKeeper.installVersionKey, ProgressKeeper.installVersion);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.reviewedAppKey, ProgressKeeper.reviewedApp);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.gaveReviewBribeKey, ProgressKeeper.gaveReviewBribe);
		ProgressKeeper._saveFile.SetInt(ProgressKeeper.winsThisVersionKey, ProgressKeeper.winsThisVersion);
		ProgressKeeper._saveFile.SetBool(ProgressKeeper.madePurchaseKey, ProgressKeeper.madePurchase);
	}

	/// <summary>
	/// Both readers use the same keys and defaults; fromPrefs only picks the source.
	/// </summary>
	protected static void LoadData(bool fromPrefs)
	{
		if (fromPrefs)
		{
			ProgressKeeper.LoadFromPrefs();
		}
		else
		{
			ProgressKeeper.LoadFromFile();
		}
	}

	/// <summary>
	/// Reads the prefs store; a missing version or installVersion defaults to the current version
	/// string.
	/// </summary>
	protected static void LoadFromPrefs()
	{
		ProgressKeeper.startTime = ObfuscatedPrefs.GetDateTime(ProgressKeeper.startTimeKey, DateTime.UtcNow);
		ProgressKeeper.playTime = ObfuscatedPrefs.GetInt(ProgressKeeper.playTimeKey, 0);
		ProgressKeeper.coins = ObfuscatedPrefs.GetInt(ProgressKeeper.coinsKey, 0);
		ProgressKeeper.keys = ObfuscatedPrefs.GetInt(ProgressKeeper.keysKey, 0);
		ProgressKeeper.totalCoins = ObfuscatedPrefs.GetInt(ProgressKeeper.totalCoinsKey, 0);
		ProgressKeeper.totalKeys = ObfuscatedPrefs.GetInt(ProgressKeeper.totalKeysKey, 0);
		ProgressKeeper.coinMagnets = ObfuscatedPrefs.GetInt(ProgressKeeper.coinMagnetsKey, 0);
		ProgressKeeper.powerBeaks = ObfuscatedPrefs.GetInt(ProgressKeeper.powerBeaksKey, 0);
		ProgressKeeper.artifactRadars = ObfuscatedPrefs.GetInt(ProgressKeeper.artifactRadarsKey, 0);
		ProgressKeeper.coinMagnetsUnlocked = ObfuscatedPrefs.GetBool(ProgressKeeper.coinMagnetsUnlockedKey, false);
		ProgressKeeper.powerBeaksUnlocked = ObfuscatedPrefs.GetBool(ProgressKeeper.powerBeaksUnlockedKey, false);
		ProgressKeeper.artifactRadarsUnlocked = ObfuscatedPrefs.GetBool(ProgressKeeper.artifactRadarsUnlockedKey, false);
		ProgressKeeper.continues = ObfuscatedPrefs.GetInt(ProgressKeeper.continuesKey, 0);
		ProgressKeeper.continuesUnlocked = ObfuscatedPrefs.GetBool(ProgressKeeper.continuesUnlockedKey, false);
		ProgressKeeper.seenIntro = ObfuscatedPrefs.GetBool(ProgressKeeper.seenIntroKey, false);
		ProgressKeeper.version = ObfuscatedPrefs.GetString(ProgressKeeper.versionKey, "1.2.6");
		ProgressKeeper.installVersion = ObfuscatedPrefs.GetString(ProgressKeeper.installVersionKey, "1.2.6");
		ProgressKeeper.reviewedApp = ObfuscatedPrefs.GetBool(ProgressKeeper.reviewedAppKey, false);
		ProgressKeeper.gaveReviewBribe = ObfuscatedPrefs.GetBool(ProgressKeeper.gaveReviewBribeKey, false);
		ProgressKeeper.winsThisVersion = ObfuscatedPrefs.GetInt(ProgressKeeper.winsThisVersionKey, 0);
		ProgressKeeper.madePurchase = ObfuscatedPrefs.GetBool(ProgressKeeper.madePurchaseKey, false);
	}

	/// <summary>
	/// Reads the same fields with the same defaults as LoadFromPrefs, from the save file instead.
	/// </summary>
	protected static void LoadFromFile()
	{
		ProgressKeeper.startTime = ProgressKeeper._saveFile.GetDateTime(ProgressKeeper.startTimeKey, DateTime.UtcNow);
		ProgressKeeper.playTime = ProgressKeeper._saveFile.GetInt(ProgressKeeper.playTimeKey, 0);
		ProgressKeeper.coins = ProgressKeeper._saveFile.GetInt(ProgressKeeper.coinsKey, 0);
		ProgressKeeper.keys = ProgressKeeper._saveFile.GetInt(ProgressKeeper.keysKey, 0);
		ProgressKeeper.totalCoins = ProgressKeeper._saveFile.GetInt(ProgressKeeper.totalCoinsKey, 0);
		ProgressKeeper.totalKeys = ProgressKeeper._saveFile.GetInt(ProgressKeeper.totalKeysKey, 0);
		ProgressKeeper.coinMagnets = ProgressKeeper._saveFile.GetInt(ProgressKeeper.coinMagnetsKey, 0);
		ProgressKeeper.powerBeaks = ProgressKeeper._saveFile.GetInt(ProgressKeeper.powerBeaksKey, 0);
		ProgressKeeper.artifactRadars = ProgressKeeper._saveFile.GetInt(ProgressKeeper.artifactRadarsKey, 0);
		ProgressKeeper.coinMagnetsUnlocked = ProgressKeeper._saveFile.GetBool(ProgressKeeper.coinMagnetsUnlockedKey, false);
		ProgressKeeper.powerBeaksUnlocked = ProgressKeeper._saveFile.GetBool(ProgressKeeper.powerBeaksUnlockedKey, false);
		ProgressKeeper.artifactRadarsUnlocked = ProgressKeeper._saveFile.GetBool(ProgressKeeper.artifactRadarsUnlockedKey, false);
		ProgressKeeper.continues = ProgressKeeper._saveFile.GetInt(ProgressKeeper.continuesKey, 0);
		ProgressKeeper.continuesUnlocked = ProgressKeeper._saveFile.GetBool(ProgressKeeper.continuesUnlockedKey, false);
		ProgressKeeper.seenIntro = ProgressKeeper._saveFile.GetBool(ProgressKeeper.seenIntroKey, false);
		ProgressKeeper.version = ProgressKeeper._saveFile.GetString(ProgressKeeper.versionKey, "1.2.6");
		ProgressKeeper.installVersion = ProgressKeeper._saveFile.GetString(ProgressKeeper.installVersionKey, "1.2.6");
		ProgressKeeper.reviewedApp = ProgressKeeper._saveFile.GetBool(ProgressKeeper.reviewedAppKey, false);
		ProgressKeeper.gaveReviewBribe = ProgressKeeper._saveFile.GetBool(ProgressKeeper.gaveReviewBribeKey, false);
		ProgressKeeper.winsThisVersion = ProgressKeeper._saveFile.GetInt(ProgressKeeper.winsThisVersionKey, 0);
		ProgressKeeper.madePurchase = ProgressKeeper._saveFile.GetBool(ProgressKeeper.madePurchaseKey, false);
	}

	/// <summary>
	/// Moves prefs data into the save file: it copies the listed gate entries, wipes PlayerPrefs
	/// while keeping four setting entries, writes penguin names and store purchase flags back to
	/// prefs, then saves everything to the file.
	/// </summary>
	protected static void SwapSaveFile()
	{
		string key = ProgressKeeper.mapGateKey + "gate_0";
		string key2 = ProgressKeeper.mapGateKey + "gate_1";
		string key3 = ProgressKeeper.mapGateKey + "gate_3";
		string key4 = ProgressKeeper.mapGateKey + "gate_4";
		string key5 = ProgressKeeper.mapGateKey + "gate_5";
		ProgressKeeper._saveFile.SetInt(key, ObfuscatedPrefs.GetInt(key, 0));
		ProgressKeeper._saveFile.SetInt(key2, ObfuscatedPrefs.GetInt(key2, 0));
		ProgressKeeper._saveFile.SetInt(key3, ObfuscatedPrefs.GetInt(key3, 0));
		ProgressKeeper._saveFile.SetInt(key4, ObfuscatedPrefs.GetInt(key4, 0));
		ProgressKeeper._saveFile.SetInt(key5, ObfuscatedPrefs.GetInt(key5, 0));
		// int.MaxValue marks a setting that was absent, so only settings present before DeleteAll
		// are written back.
		int value = 2147483647;
		int value2 = 2147483647;
		int value3 = 2147483647;
		int value4 = 2147483647;
		if (PlayerPrefs.HasKey("sound"))
		{
			value = PlayerPrefs.GetInt("sound");
		}
		if (PlayerPrefs.HasKey("gridHelpText"))
		{
			value2 = PlayerPrefs.GetInt("gridHelpText");
		}
		if (PlayerPrefs.HasKey("controls"))
		{
			value3 = PlayerPrefs.GetInt("controls");
		}
		if (PlayerPrefs.HasKey("gameFramerateNew"))
		{
			value4 = PlayerPrefs.GetInt("gameFramerateNew");
		}
		// Everything in PlayerPrefs is erased here, so anything still needed in prefs must be
		// captured above or written again below.
		PlayerPrefs.DeleteAll();
		ProgressKeeper.penguinNames.SaveProgress();
		if (value != 2147483647)
		{
			PlayerPrefs.SetInt("sound", value);
		}
		if (value2 != 2147483647)
		{
			PlayerPrefs.SetInt("gridHelpText", value2);
		}
		if (value3 != 2147483647)
		{
			PlayerPrefs.SetInt("controls", value3);
		}
		if (value4 != 2147483647)
		{
			PlayerPrefs.SetInt("gameFramerateNew", value4);
		}
		// Writes each store item's purchased state back after the wipe.
		foreach (StoreItem storeItem in GRInAppPurchase.items.Values)
		{
			storeItem.SavePurchased();
		}
		ProgressKeeper.Save(true);
	}

	/// <summary>
	/// Coin handlers credit their fixed amount through AddCoins, so coinsChanged fires and the
	/// lifetime total grows; e.g. this pack adds 5000 to both coins and totalCoins.
	/// </summary>
	protected static void OnCoins0Purchased()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.COIN_AMOUNT_0);
	}

	protected static void OnCoins1Purchased()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.COIN_AMOUNT_1);
	}

	protected static void OnCoins2Purchased()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.COIN_AMOUNT_2);
	}

	/// <summary>
	/// Power-up handlers add POWERUP_AMOUNT, which is 3, and also set the matching unlocked flag
	/// through the Add method.
	/// </summary>
	protected static void OnMagnetPurchased()
	{
		ProgressKeeper.AddCoinMagnets(ProgressKeeper.POWERUP_AMOUNT);
	}

	protected static void OnRadarPurchased()
	{
		ProgressKeeper.AddArtifactRadars(ProgressKeeper.POWERUP_AMOUNT);
	}

	protected static void OnPowerBeakPurchased()
	{
		ProgressKeeper.AddPowerBeaks(ProgressKeeper.POWERUP_AMOUNT);
	}

	protected static void OnContinuePurchased()
	{
		ProgressKeeper.AddContinues(ProgressKeeper.CONTINUE_AMOUNT);
	}

	/// <summary>
	/// Social and video rewards credit coins the same way the coin packs do.
	/// </summary>
	protected static void OnFacebook()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.SOCIAL_AMOUNT);
	}

	protected static void OnTwitter()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.SOCIAL_AMOUNT);
	}

	protected static void OnVungle()
	{
		ProgressKeeper.AddCoins(ProgressKeeper.VIDEO_AMOUNT);
	}

	protected static void OnDailyOutfitPurchased()
	{
		ProgressKeeper.wardrobe.AcquireDailyOutfit();
	}

	/// <summary>
	/// In artifact mode outfits 5 to 7 can be earned with artifacts, so the purchase unlocks only 8
	/// and 9; otherwise it unlocks 5 to 9. The fixed indices require at least ten outfits.
	/// </summary>
	protected static void OnPenguinUnlockPurchased()
	{
		if (ProgressKeeper.artifactPenguins)
		{
			ProgressKeeper.wardrobe.outfits[8].Unlock();
			ProgressKeeper.wardrobe.outfits[9].Unlock();
		}
		else
		{
			ProgressKeeper.wardrobe.outfits[5].Unlock();
			ProgressKeeper.wardrobe.outfits[6].Unlock();
			ProgressKeeper.wardrobe.outfits[7].Unlock();
			ProgressKeeper.wardrobe.outfits[8].Unlock();
			ProgressKeeper.wardrobe.outfits[9].Unlock();
		}
		if (ProgressKeeper.penguinsChanged != null)
		{
			ProgressKeeper.penguinsChanged();
		}
	}

	/// <summary>
	/// Ignores failed purchases. madePurchase is set when any purchased item is not a FreebieItem
	/// and is never cleared here; every successful result is written to disk.
	/// </summary>
	protected static void OnItemPurchased(bool success)
	{
		if (!success)
		{
			return;
		}
		bool flag = false;
		foreach (StoreItem storeItem in GRInAppPurchase.items.Values)
		{
			if (!storeItem.purchased)
			{
				continue;
			}
			if (storeItem is FreebieItem)
			{
				continue;
			}
			flag = true;
			break;
		}
		if (flag)
		{
			ProgressKeeper.madePurchase = true;
		}
		ProgressKeeper.Save(true);
	}

	/// <summary>
	/// Unlocks all worlds and outfits, sets keys to 10 without touching totalKeys or raising
	/// keysChanged, and completes the penguin purchase.
	/// </summary>
	public static void TestMode()
	{
		ProgressKeeper.worldRegistry.UnlockAll();
		ProgressKeeper.keys = 10;
		for (int i = 0; i < ProgressKeeper.wardrobe.outfits.Length; i++)
		{
			ProgressKeeper.wardrobe.outfits[i].Unlock();
		}
		AdventureBeaksIAP.penguins.PurchaseComplete();
	}

	public static void FinishIntro()
	{
		ProgressKeeper.seenIntro = true;
	}

	/// <summary>
	/// Quadratic coin formula 100n² − 50n; e.g. num 3 gives 900 − 150 = 750, and num 1 gives 50.
	/// </summary>
	protected static int CoinsForPenguin(int num)
	{
		return 100 * num * num - 50 * num;
	}
}
