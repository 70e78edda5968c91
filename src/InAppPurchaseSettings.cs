/*
 * Serializable settings for store items and free items, read at run time from a ScriptableObject
 * asset in a Resources folder.
 */
using UnityEngine;
using System;

[Serializable]
public class RetrievedInfo
{
    public string title;
    public string price;
    public string description;
    public string currencyCode;
}

[Serializable]
public class IAPItemSettings
{
    /// <summary>
    /// Shared key used by the purchase code, which maps each platform identifier back to it.
    /// </summary>
    public string id;
    
    public string testIdentifier;
    
    public string iOSIdentifier;
    public string androidIdentifier;
    public string amazonIdentifier;
    
    public RetrievedInfo defaultSettings;
    public RetrievedInfo testSettings;
    
    public Texture2D icon;
    
    public bool consumable;
}

[Serializable]
public class FreebieItemSettings
{
    public string id;
	public FreebieType type;
	
	public string title;
    public string description;
    public string buyText;
    public Texture2D icon;
}

public class InAppPurchaseSettings : ScriptableObject
{
    public const string path = "IAP/IAPSettings";
    
    public IAPItemSettings[] items = null;
    public FreebieItemSettings[] freebies = null;
    
    public static InAppPurchaseSettings Load()
    {
        // Returns null, with a warning, if nothing loads at IAP/IAPSettings or the asset found
        // there is of another type.
        InAppPurchaseSettings settings = Resources.Load(path) as InAppPurchaseSettings;
        if(settings == null) Debug.LogWarning("No iap settings scriptable object!");
        return settings;
    }
}
