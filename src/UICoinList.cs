using UnityEngine;

/// <summary>
/// The coin store's list of coin packs (AdventureBeaksIAP.coinStoreItems). The store refreshes it
/// whenever the packs change; its elements buy through the store.
/// </summary>
public class UICoinList : UIList<StoreItem>
{
	public UICoinStore store;
	
	public override void Initialize ()
	{
		base.Initialize();
		
		// The pack list is rebuilt in place by AdventureBeaksIAP, so Refresh sees its changes.
		Initialize(AdventureBeaksIAP.coinStoreItems);
	}
}
