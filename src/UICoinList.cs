using UnityEngine;

/// <summary>
/// The coin store's list of coin packs and freebies (AdventureBeaksIAP.coinStoreItems). The store
/// refreshes it whenever they change; its elements buy through the store.
/// </summary>
public class UICoinList : UIList<StoreItem>
{
	public UICoinStore store;
	
	public override void Initialize ()
	{
		base.Initialize();
		
		// The list is rebuilt in place by AdventureBeaksIAP, so Refresh sees its changes.
		Initialize(AdventureBeaksIAP.coinStoreItems);
	}
}
