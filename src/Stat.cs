/*
 * Holds one numbered game statistic as captured at a single moment. RecordValue copies the current
 * figure from ProgressKeeper or its wardrobe, SaveProgress and LoadProgress move it through
 * PlayerPrefs, and TypeDescription supplies the label used in reports and as a CSV column header.
 * The value changes only through RecordValue or LoadProgress, never by itself.
 */
using UnityEngine;

public class Stat {
	/// <summary>
	/// Joined with the event index and stat index as "statValue_&lt;event&gt;:&lt;stat&gt;", e.g.
	/// "statValue_3:12". The colon keeps these keys apart from StatEvent's own
	/// "statValue_&lt;event&gt;" keys, which share the prefix.
	/// </summary>
	public const string valueKey = "statValue_";
	
	/// <summary>
	/// Fixed at construction; it picks both the label and which figure RecordValue reads. The value
	/// stays 0 until it is recorded or loaded.
	/// </summary>
	protected StatType _type;
	protected int _value;
	
	public Stat(StatType t) {
		_type = t;
	}
	
	public int value {
		get { return this._value; }
	}
	
	/// <summary>
	/// The label plus the value, e.g. "Coins: 120"; a type with no label gives ": 120".
	/// </summary>
	public string description {
		get { return TypeDescription(this._type) + ": " + this._value; }
	}
	
	/// <summary>
	/// StatCollector builds its CSV header by casting 0 to 46 to StatType and calling this, so the
	/// header order follows the enum's numeric values, not the order of these cases. Types without
	/// a case get an empty string.
	/// </summary>
	public static string TypeDescription(StatType t) {
		switch(t) {
		// The first six types cover play time and currency. The rest cover the wardrobe as total
		// or unique counts: overall, per clothing slot, per rarity tier, and per slot and tier
		// together.
		case StatType.PLAYTIME:
			return "Play time";
		case StatType.TOTAL_PLAYTIME:
			return "Total install time";
		case StatType.COINS:
			return "Coins";
		case StatType.KEYS:
			return "Keys";
		case StatType.TOTAL_COINS:
			return "Total coins";
		case StatType.TOTAL_KEYS:
			return "Total keys";
		case StatType.TOTAL_CLOTHES:
			return "Total clothes";
		case StatType.UNIQUE_CLOTHES:
			return "Unique clothes";
		case StatType.CLOTHING_PACKAGES:
			return "Clothing packages";
		case StatType.TOTAL_HATS:
			return "Total hats";
		case StatType.TOTAL_TORSOS:
			return "Total torsos";
		case StatType.TOTAL_ACCESSORIES:
			return "Total accessories";
		case StatType.TOTAL_SKINS:
			return "Total skins";
		case StatType.UNIQUE_HATS:
			return "Unique hats";
		case StatType.UNIQUE_TORSOS:
			return "Unique torsos";
		case StatType.UNIQUE_ACCESSORIES:
			return "Unique accessories";
		case StatType.UNIQUE_SKINS:
			return "Unique skins";
		case StatType.TOTAL_COMMONS:
			return "Total common clothes";
		case StatType.TOTAL_UNCOMMONS:
			return "Total uncommon clothes";
		case StatType.TOTAL_RARES:
			return "Total rare clothes";
		case StatType.UNIQUE_COMMONS:
			return "Unique common clothes";
		case StatType.UNIQUE_UNCOMMONS:
			return "Unique uncommon clothes";
		case StatType.UNIQUE_RARES:
			return "Unique rare clothes";
		case StatType.TOTAL_COMMON_HATS:
			return "Total commmon hats";
		case StatType.TOTAL_COMMON_TORSOS:
			return "Total common torsos";
		case StatType.TOTAL_COMMON_ACCESSORIES:
			return "Total common accessories";
		case StatType.TOTAL_COMMON_SKINS:
			return "Total common skins";
		case StatType.TOTAL_UNCOMMON_HATS:
			return "Total uncommon hats";
		case StatType.TOTAL_UNCOMMON_TORSOS:
			return "Total uncommon torsos";
		case StatType.TOTAL_UNCOMMON_ACCESSORIES:
			return "Total uncommon accessories";
		case StatType.TOTAL_UNCOMMON_SKINS:
			return "Total uncommon skins";
		case StatType.TOTAL_RARE_HATS:
			return "Total rare hats";
		case StatType.TOTAL_RARE_TORSOS:
			return "Total rare torsos";
		case StatType.TOTAL_RARE_ACCESSORIES:
			return "Total rare accessories";
		case StatType.TOTAL_RARE_SKINS:
			return "Total rare skins";
		case StatType.UNIQUE_COMMON_HATS:
			return "Unique common hats";
		case StatType.UNIQUE_COMMON_TORSOS:
			return "Unique common torsos";
		case StatType.UNIQUE_COMMON_ACCESSORIES:
			return "Unique common accessories";
		case StatType.UNIQUE_COMMON_SKINS:
			return "Unique common skins";
		case StatType.UNIQUE_UNCOMMON_HATS:
			return "Unique uncommon hats";
		case StatType.UNIQUE_UNCOMMON_TORSOS:
			return "Unique uncommon torsos";
		case StatType.UNIQUE_UNCOMMON_ACCESSORIES:
			return "Unique uncommon accessories";
		case StatType.UNIQUE_UNCOMMON_SKINS:
			return "Unique uncommon skins";
		case StatType.UNIQUE_RARE_HATS:
			return "Unique rare hats";
		case StatType.UNIQUE_RARE_TORSOS:
			return "Unique rare torsos";
		case StatType.UNIQUE_RARE_ACCESSORIES:
			return "Unique rare accessories";
		case StatType.UNIQUE_RARE_SKINS:
			return "Unique rare skins";
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Both indices go into the key, so each event keeps its own set of values; a value must be
	/// loaded with the same index pair it was saved under.
	/// </summary>
	public void SaveProgress(int eventInd, int ind) {
		PlayerPrefs.SetInt(valueKey + eventInd + ":" + ind, this._value);
	}
	
	/// <summary>
	/// A missing key loads as 0.
	/// </summary>
	public void LoadProgress(int eventInd, int ind) {
		this._value = PlayerPrefs.GetInt(valueKey + eventInd + ":" + ind, 0);
	}
	
	/// <summary>
	/// Overwrites the value with the current figure for this type. A type without a case here keeps
	/// its previous value.
	/// </summary>
	public void RecordValue() {
		switch(_type) {
		case StatType.PLAYTIME:
			_value = ProgressKeeper.playTime;
			break;
		case StatType.TOTAL_PLAYTIME:
			_value = ProgressKeeper.elapsedInstallTime;
			break;
		case StatType.COINS:
			_value = ProgressKeeper.coins;
			break;
		case StatType.KEYS:
			_value = ProgressKeeper.keys;
			break;
		case StatType.TOTAL_COINS:
			_value = ProgressKeeper.totalCoins;
			break;
		case StatType.TOTAL_KEYS:
			_value = ProgressKeeper.totalKeys;
			break;
		// Not read from any counter; this stat is always recorded as 0.
		case StatType.CLOTHING_PACKAGES:
			_value = 0;
			break;
		case StatType.TOTAL_CLOTHES:
			_value = ProgressKeeper.wardrobe.totalClothes;
			break;
		case StatType.UNIQUE_CLOTHES:
			_value = ProgressKeeper.wardrobe.uniqueClothes;
			break;
		// Per-slot figures come from each slot's collection in the wardrobe.
		case StatType.TOTAL_HATS:
			_value = ProgressKeeper.wardrobe.hats.totalItems;
			break;
		case StatType.TOTAL_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.totalItems;
			break;
		case StatType.TOTAL_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.totalItems;
			break;
		case StatType.TOTAL_SKINS:
			_value = ProgressKeeper.wardrobe.skins.totalItems;
			break;
		case StatType.UNIQUE_HATS:
			_value = ProgressKeeper.wardrobe.hats.uniqueItems;
			break;
		case StatType.UNIQUE_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.uniqueItems;
			break;
		case StatType.UNIQUE_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.uniqueItems;
			break;
		case StatType.UNIQUE_SKINS:
			_value = ProgressKeeper.wardrobe.skins.uniqueItems;
			break;
		// Per-tier figures across all slots come from the wardrobe itself; the per-slot-and-tier
		// figures below come from each slot's collection.
		case StatType.TOTAL_COMMONS:
			_value = ProgressKeeper.wardrobe.totalCommons;
			break;
		case StatType.TOTAL_UNCOMMONS:
			_value = ProgressKeeper.wardrobe.totalUncommons;
			break;
		case StatType.TOTAL_RARES:
			_value = ProgressKeeper.wardrobe.totalRares;
			break;
		case StatType.UNIQUE_COMMONS:
			_value = ProgressKeeper.wardrobe.uniqueCommons;
			break;
		case StatType.UNIQUE_UNCOMMONS:
			_value = ProgressKeeper.wardrobe.uniqueUncommons;
			break;
		case StatType.UNIQUE_RARES:
			_value = ProgressKeeper.wardrobe.uniqueRares;
			break;
		case StatType.TOTAL_COMMON_HATS:
			_value = ProgressKeeper.wardrobe.hats.totalCommons;
			break;
		case StatType.TOTAL_COMMON_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.totalCommons;
			break;
		case StatType.TOTAL_COMMON_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.totalCommons;
			break;
		case StatType.TOTAL_COMMON_SKINS:
			_value = ProgressKeeper.wardrobe.skins.totalCommons;
			break;
		case StatType.TOTAL_UNCOMMON_HATS:
			_value = ProgressKeeper.wardrobe.hats.totalUncommons;
			break;
		case StatType.TOTAL_UNCOMMON_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.totalUncommons;
			break;
		case StatType.TOTAL_UNCOMMON_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.totalUncommons;
			break;
		case StatType.TOTAL_UNCOMMON_SKINS:
			_value = ProgressKeeper.wardrobe.skins.totalUncommons;
			break;
		case StatType.TOTAL_RARE_HATS:
			_value = ProgressKeeper.wardrobe.hats.totalRares;
			break;
		case StatType.TOTAL_RARE_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.totalRares;
			break;
		case StatType.TOTAL_RARE_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.totalRares;
			break;
		case StatType.TOTAL_RARE_SKINS:
			_value = ProgressKeeper.wardrobe.skins.totalRares;
			break;
		case StatType.UNIQUE_COMMON_HATS:
			_value = ProgressKeeper.wardrobe.hats.uniqueCommons;
			break;
		case StatType.UNIQUE_COMMON_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.uniqueCommons;
			break;
		case StatType.UNIQUE_COMMON_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.uniqueCommons;
			break;
		case StatType.UNIQUE_COMMON_SKINS:
			_value = ProgressKeeper.wardrobe.skins.uniqueCommons;
			break;
		case StatType.UNIQUE_UNCOMMON_HATS:
			_value = ProgressKeeper.wardrobe.hats.uniqueUncommons;
			break;
		case StatType.UNIQUE_UNCOMMON_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.uniqueUncommons;
			break;
		case StatType.UNIQUE_UNCOMMON_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.uniqueUncommons;
			break;
		case StatType.UNIQUE_UNCOMMON_SKINS:
			_value = ProgressKeeper.wardrobe.skins.uniqueUncommons;
			break;
		case StatType.UNIQUE_RARE_HATS:
			_value = ProgressKeeper.wardrobe.hats.uniqueRares;
			break;
		case StatType.UNIQUE_RARE_TORSOS:
			_value = ProgressKeeper.wardrobe.torsos.uniqueRares;
			break;
		case StatType.UNIQUE_RARE_ACCESSORIES:
			_value = ProgressKeeper.wardrobe.accessories.uniqueRares;
			break;
		case StatType.UNIQUE_RARE_SKINS:
			_value = ProgressKeeper.wardrobe.skins.uniqueRares;
			break;
		}
	}
}
