/*
 * A pooled picture marker for a friend. SetFriend subscribes to the user's image event and shows
 * the image straight away if LoadImage reports it ready; freeing or destroying the marker
 * unsubscribes.
 */
using UnityEngine;

public class UIMapMarker : RecycleableObject {

	public MeshRenderer pictureRenderer;
	
	protected Material _pictureMaterial;
	
	public SocialUser user{get; protected set;}
	
	protected override void Awake()
	{
		base.Awake ();
	
		// Reading .material gives this marker its own material instance.
		_pictureMaterial = pictureRenderer.material;
	}
	
	void OnDestroy()
	{
		if(user != null) user.imageUpdated -= OnImageUpdated;
	}
	
	public override void OnFree ()
	{
		base.OnFree ();
		if(user != null) user.imageUpdated -= OnImageUpdated;
	}
	
	public void SetFriend(SocialUser s)
	{
		user = s;
		user.imageUpdated += OnImageUpdated;
		if(user.LoadImage())
			OnImageUpdated(user.image);
	}
	
	protected void OnImageUpdated(Texture2D img)
	{
		if(img == null) return;
		_pictureMaterial.mainTexture = img;
	}
}
