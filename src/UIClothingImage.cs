using UnityEngine;

/// <summary>
/// Shows a clothing item's picture: the wardrobe's clothing atlas on this object's renderer, cut
/// to the item's imageRect. No item (an empty slot) shows nothing.
/// </summary>
public class UIClothingImage : MonoBehaviour
{
	public void SetClothing(ClothingData data)
	{
		Renderer r = renderer;
		
		if(data == null)
		{
			r.enabled = false;
			return;
		}
		
		// The material is this renderer's own copy, so images beside it keep their rects.
		Material m = r.material;
		m.mainTexture = ProgressKeeper.wardrobe.clothingImages;
		m.SetTextureOffset("_MainTex", new Vector2(data.imageRect.x, data.imageRect.y));
		m.SetTextureScale("_MainTex", new Vector2(data.imageRect.width, data.imageRect.height));
		r.enabled = true;
	}
}
