/*
 * Displays one bonus reward as a textured quad with optional rarity icons. Awake builds a child
 * quad of size imageSize at imagePosition, with its own copy of imageMaterial. Init must run after
 * Awake: it builds the reward's BankedChestData, sets that treasure's texture, and then SetUvs
 * points the quad's UVs at the treasure's image rectangle.
 */
using UnityEngine;

public class BonusSegment : MonoBehaviour
{
	public Vector3 imagePosition;
	public float imageSize;
	public Material imageMaterial;

	public GameObject uncommonIcon;
	public GameObject rareIcon;

	protected Mesh _imageMesh;
	protected Vector2[] _imageUvs;
	protected MeshRenderer _imageRenderer;

    public BankedChestData data { get; protected set; }
	
	protected void Awake()
	{
		CreateImage();
	}

	public virtual void Init(BonusRarity rarity, BonusItemData d)
	{
        Treasure item = d.GetTreasure();
        // When the treasure says so, new data is generated on each Init. Otherwise the stored item
        // data is used.
        data = new BankedChestData(string.Empty, item, item.shouldGenerateBonusData ? item.GenerateData() : d.data);
		_imageRenderer.sharedMaterial.mainTexture = data.treasure.texture;
		SetUvs();
	}
	protected void CreateImage()
	{
		GameObject go = new GameObject("image");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		
		MeshFilter filter = go.AddComponent<MeshFilter>();
		
		_imageMesh = new Mesh();
		float halfSize = imageSize * .5f;
		// Vertex order is top-left, top-right, bottom-left, bottom-right. For example, imageSize 2
		// at the origin puts the corners at ±1.
		_imageMesh.vertices = new Vector3[] {
			new Vector3(imagePosition.x - halfSize, imagePosition.y + halfSize, imagePosition.z),
			new Vector3(imagePosition.x + halfSize, imagePosition.y + halfSize, imagePosition.z),
			new Vector3(imagePosition.x - halfSize, imagePosition.y - halfSize, imagePosition.z),
			new Vector3(imagePosition.x + halfSize, imagePosition.y - halfSize, imagePosition.z)
		};
		_imageMesh.triangles = new int[] {
			0,1,2,2,1,3
		};
		
		_imageUvs = new Vector2[4];
		_imageMesh.RecalculateBounds();
		
		filter.sharedMesh = _imageMesh;
		
		_imageRenderer = go.AddComponent<MeshRenderer>();
		// Each segment uses its own material copy, so setting its texture does not change other
		// segments.
		_imageRenderer.sharedMaterial = Object.Instantiate(imageMaterial) as Material;
	}

	protected virtual void SetUvs()
	{
		// Clothing takes its image rectangle and rarity from the wardrobe entry. Every other
		// treasure type uses its own uvRect and shows no rarity icon.
		if (data.treasure.type == TreasureType.CLOTHING || data.treasure.type == TreasureType.CLOTHING_COLLECTION)
		{
			ClothingData item = ProgressKeeper.wardrobe[data.treasureData];
			
			UvsFromRect(item.imageRect);
			uncommonIcon.SetActive(item.rarity == AttachmentRarity.UNCOMMON);
			rareIcon.SetActive(item.rarity == AttachmentRarity.RARE);
		}
		else
		{
			UvsFromRect(data.treasure.uvRect);
			uncommonIcon.SetActive(false);
			rareIcon.SetActive(false);
		}
	}

	protected virtual void UvsFromRect(Rect i)
	{
		// The UV corners follow the vertex order, so the top of the rectangle (y + height) maps to
		// the top vertices.
		_imageUvs[0] = new Vector2(i.x, i.y + i.height);
		_imageUvs[1] = new Vector2(i.x + i.width, i.y + i.height);
		_imageUvs[2] = new Vector2(i.x, i.y);
		_imageUvs[3] = new Vector2(i.x + i.width, i.y);
		_imageMesh.uv = _imageUvs;
	}
}
