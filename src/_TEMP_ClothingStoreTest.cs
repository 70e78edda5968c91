/*
 * Grants a large coin sum on start, then after one second buys the first three store items frame
 * by frame. It stops once per-type caps block every purchase, then saves and logs the counts.
 */
using System.Collections;
using UnityEngine;

public class _TEMP_ClothingStoreTest : MonoBehaviour
{
	protected const int hatPurchases = 21;
	protected const int torsoPurchases = 19;
	protected const int accessoryPurchases = 18;
	protected const int skinPurchases = 17;
	
	protected int hatCount;
	protected int torsoCount;
	protected int accessoryCount;
	protected int skinCount;
	
	private void Start()
	{
		ProgressKeeper.AddCoins( 100000000 );

		StartCoroutine( PurchaseItems() );
	}
	
	protected IEnumerator PurchaseItems()
	{
		yield return new WaitForSeconds( 1.0f );

		bool purchaseMade = true;

		while( purchaseMade )
		{
			purchaseMade = PurchaseItem( ProgressKeeper.clothingStore.items[0] );
			yield return 0;
			// Because of the short-circuit OR, a later item is tried in a round only after every
			// earlier item in that round has failed, so item 1 waits until item 0 reaches its cap.
			purchaseMade = purchaseMade || PurchaseItem( ProgressKeeper.clothingStore.items[1] );
			yield return 0;
			purchaseMade = purchaseMade || PurchaseItem( ProgressKeeper.clothingStore.items[2] );
			yield return 0;
		}

		ProgressKeeper.Save( true );
		
		Debug.Log( "purchasing finished" );
		Debug.Log( "hats: "+hatCount );
		Debug.Log( "torsos: "+torsoCount );
		Debug.Log( "accessories: "+accessoryCount );
		Debug.Log( "skins: "+skinCount );
	}
	
	protected bool PurchaseItem(ClothingStoreItem item)
	{
		switch( item.type )
		{
			case AttachmentType.HAT:
				if( hatCount >= hatPurchases )
					return false;
				hatCount++;
				break;
			
			case AttachmentType.TORSO:
				if( torsoCount >= torsoPurchases )
					return false;
				torsoCount++;
				break;
			
			case AttachmentType.ACCESSORY:
				if( accessoryCount >= accessoryPurchases )
					return false;
				accessoryCount++;
				break;
			
			case AttachmentType.SKIN:
				if( skinCount >= skinPurchases )
					return false;
				skinCount++;
				break;
		}

		// The counter is raised before Purchase runs, and an item type outside the four cases is
		// bought with no cap.
		item.Purchase();

		return true;
	}
}
