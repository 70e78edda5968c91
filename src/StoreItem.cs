using UnityEngine;

public class StoreItem {
	public event System.Action onPurchased;
	public string id{ get; protected set; }
	public string title{ get; protected set; }
	public string description{ get; protected set; }
	public string buyText{ get; protected set; }
	public Texture2D icon{ get; protected set; }
	public bool purchased{ get; protected set; }
	public virtual bool available { get { return true; } }
	
	public StoreItem(string i)
	{
		id = i;
		// Purchased state persists per item under the key id + "_purchased".
		purchased = ObfuscatedPrefs.GetBool(id + "_purchased", false);
	}

	public virtual void Purchase(){}
	
	public virtual void PurchaseComplete()
	{
		// The flag is saved before listeners run, so they see it already stored.
		purchased = true;
		ObfuscatedPrefs.SetBool(id + "_purchased", purchased);
		
		if (onPurchased != null)
		{
			onPurchased();
		}
	}

	public virtual void SavePurchased()
	{
		ObfuscatedPrefs.SetBool(id + "_purchased", purchased);
	}
}
