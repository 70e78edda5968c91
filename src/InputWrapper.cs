using UnityEngine;

/// <summary>
/// One tracked touch (the mouse is touch 0), refreshed by InputManager every frame. A touch that
/// starts on a collider belongs to that object: hudPhase runs BEGAN, HELD, ENDED and gamePhase
/// stays NONE. Any other touch belongs to the game: gamePhase runs BEGAN, HELD (or a swipe, then
/// SWIPEHELD), ENDED. Both read NONE while the touch is up.
/// </summary>
public class InputWrapper
{
	public InputPhase gamePhase = InputPhase.NONE;
	public InputPhase hudPhase = InputPhase.NONE;
	
	/// <summary>
	/// Screen position in pixels; it keeps the last position while the touch is up.
	/// </summary>
	public Vector2 position;
	
	/// <summary>
	/// Movement since the previous frame, in inches of screen.
	/// </summary>
	public Vector2 deltaPositionInches;
	
	/// <summary>
	/// Set by the game each frame in which a swipe may start from this touch.
	/// </summary>
	public bool lookingForSwipe;
	
	public Ray hudRay;
	public Ray mainRay;
	
	/// <summary>
	/// Where the touch meets the collider it pressed, updated while the touch is held over it.
	/// </summary>
	public RaycastHit clickInfo;
	
	/// <summary>
	/// The object that gets OnDrag while held and OnClick or OnPress(false) on release.
	/// </summary>
	public GameObject attachedObject;
	
	// Tracking kept by InputManager.
	internal bool _down;
	internal bool _ignored;
	internal bool _pressedOnHud;
	internal Collider _pressedCollider;
	internal Vector2 _startPosition;
}
