using UnityEngine;

/// <summary>
/// A card in UIReceivedClothing's stack showing one received item: its picture and name. Cards
/// slide in from enterOffset, shift as the stack moves up, and fly off by discardOffset. The
/// card prefab is kept inactive; Show activates it and a finished discard deactivates it.
/// </summary>
public class UIClothingCard : MonoBehaviour
{
	//---------------------------------------
	// Public Members
	//---------------------------------------

	public UIClothingImage image;
	public tk2dTextMesh itemName;
	
	public Vector3 enterOffset;
	public Vector3 discardOffset;
	public float duration = 0.2f;
	
	//---------------------------------------
	// Protected Members
	//---------------------------------------

	protected int _anim = -1;
	protected bool _discarding;
	protected Vector3 _startPosition;
	protected Vector3 _targetPosition;
	protected Quaternion _startRotation;
	protected Quaternion _targetRotation;
	
	//---------------------------------------
	// Functions
	//---------------------------------------

	/// <summary>
	/// Position and rotation (euler angles) are local to the stack.
	/// </summary>
	public void Show(ClothingData data, Vector3 position, Vector3 rotation, float delay)
	{
		image.SetClothing(data);
		itemName.text = data.displayName;
		itemName.Commit();
		
		gameObject.SetActive(true);
		Transform t = transform;
		t.localPosition = position + enterOffset;
		t.localRotation = Quaternion.Euler(rotation);
		
		MoveTo(position, Quaternion.Euler(rotation), delay, false);
	}
	
	public void Shift(Vector3 position, Vector3 rotation, float delay)
	{
		MoveTo(position, Quaternion.Euler(rotation), delay, false);
	}
	
	public void Discard()
	{
		Transform t = transform;
		MoveTo(t.localPosition + discardOffset, t.localRotation, 0f, true);
	}
	
	protected void MoveTo(Vector3 position, Quaternion rotation, float delay, bool discard)
	{
		// A new move replaces a running one and starts from wherever the card is.
		if(_anim != -1)
		{
			GoKitLite.instance.stopTween(_anim, false);
		}
		
		Transform t = transform;
		_startPosition = t.localPosition;
		_startRotation = t.localRotation;
		_targetPosition = position;
		_targetRotation = rotation;
		_discarding = discard;
		
		_anim = GoKitLite.instance.customAction(t, duration, DoMove, delay, GoKitLiteEasing.Quadratic.EaseOut).setCompletionHandler(FinishMove).getId();
	}
	
	protected void DoMove(Transform t, float f)
	{
		t.localPosition = VectorUtils.Lerp(_startPosition, _targetPosition, f);
		t.localRotation = Quaternion.Lerp(_startRotation, _targetRotation, f);
	}
	
	protected void FinishMove(Transform t)
	{
		_anim = -1;
		
		if(_discarding)
		{
			gameObject.SetActive(false);
		}
	}
}
