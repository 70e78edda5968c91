using UnityEngine;

/// <summary>
/// Reads the touches once a frame (the mouse stands in for touch 0) into inputs. A touch that
/// starts on a collider seen by hudCamera (UI layer) or else by mainCamera is sent to that
/// object: OnPress(true) at the start, OnDrag() every held frame, and on release OnClick() when
/// the touch still lies over the collider, otherwise OnPress(false). currentTouchIndex names the
/// touch while a message is sent. New touches are ignored until released while allowInput is
/// off. All state is static; MenuInput and PlayerInput set the options before base.Awake.
/// </summary>
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Distance, in inches from where the touch started, that makes a swipe.
	/// </summary>
	public const float swipeInches = 0.2f;
	
	/// <summary>
	/// Screen density in pixels per inch (Android's baseline density).
	/// </summary>
	public const float dpi = 160f;
	
	public static Camera hudCamera;
	public static Camera mainCamera;
	public static bool allowInput = true;
	public static bool supportSwipes = true;
	public static bool horizontalSwiping = false;
	public static int inputCount = 1;
	public static int currentTouchIndex = 0;
	public static InputWrapper[] inputs = new InputWrapper[]{ new InputWrapper() };
	
	protected virtual void Awake()
	{
		CreateInputs();
	}
	
	protected virtual void Update()
	{
		// The count may be changed after Awake (UIMapNavigator sets it in its own Awake).
		if (inputs.Length != inputCount)
		{
			CreateInputs();
		}
		
		bool touches = Input.touchCount > 0;
		for (int i = 0; i < inputs.Length; i++)
		{
			bool down = false;
			Vector2 position = inputs[i].position;
			if (touches)
			{
				ReadTouch(i, ref down, ref position);
			}
			else if (i == 0)
			{
				down = Input.GetMouseButton(0);
				position = Input.mousePosition;
			}
			UpdateInput(i, down, position);
		}
	}
	
	protected static void CreateInputs()
	{
		inputs = new InputWrapper[Mathf.Max(inputCount, 1)];
		for (int i = 0; i < inputs.Length; i++)
		{
			inputs[i] = new InputWrapper();
		}
	}
	
	/// <summary>
	/// Touch index i is the finger with id i, so a touch keeps its slot when another one lifts.
	/// </summary>
	protected static void ReadTouch(int index, ref bool down, ref Vector2 position)
	{
		for (int t = 0; t < Input.touchCount; t++)
		{
			Touch touch = Input.GetTouch(t);
			if (touch.fingerId != index)
			{
				continue;
			}
			
			down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			position = touch.position;
			return;
		}
	}
	
	protected static void UpdateInput(int index, bool down, Vector2 position)
	{
		InputWrapper input = inputs[index];
		
		input.deltaPositionInches = (input._down && down) ? Inches(input.position, position) : Vector2.zero;
		input.position = position;
		
		if (hudCamera != null)
		{
			input.hudRay = hudCamera.ScreenPointToRay(position);
		}
		if (mainCamera != null)
		{
			input.mainRay = mainCamera.ScreenPointToRay(position);
		}
		
		if (down && !input._down)
		{
			BeginInput(index, input);
		}
		else if (down)
		{
			HoldInput(index, input);
		}
		else if (input._down)
		{
			EndInput(index, input);
		}
		else
		{
			input.gamePhase = InputPhase.NONE;
			input.hudPhase = InputPhase.NONE;
		}
		input._down = down;
	}
	
	protected static void BeginInput(int index, InputWrapper input)
	{
		input._startPosition = input.position;
		input._ignored = !allowInput;
		input.gamePhase = InputPhase.NONE;
		input.hudPhase = InputPhase.NONE;
		if (input._ignored)
		{
			return;
		}
		
		RaycastHit hit = new RaycastHit();
		bool onHud = hudCamera != null && Physics.Raycast(input.hudRay, out hit, Mathf.Infinity, 1 << CollisionLayers.UI);
		if (!onHud)
		{
			int mask = 0;
			if (mainCamera != null)
			{
				mask = mainCamera.cullingMask & ~((1 << CollisionLayers.UI) | (1 << CollisionLayers.IgnoreRaycast));
			}
			if (mask == 0 || !Physics.Raycast(input.mainRay, out hit, Mathf.Infinity, mask))
			{
				input.clickInfo = new RaycastHit();
				input.gamePhase = InputPhase.BEGAN;
				return;
			}
		}
		
		input.clickInfo = hit;
		input._pressedOnHud = onHud;
		input._pressedCollider = hit.collider;
		input.attachedObject = hit.collider.gameObject;
		input.hudPhase = InputPhase.BEGAN;
		Send(index, input, "OnPress", true);
	}
	
	protected static void HoldInput(int index, InputWrapper input)
	{
		if (input._ignored)
		{
			return;
		}
		
		if (input.hudPhase != InputPhase.NONE)
		{
			input.hudPhase = InputPhase.HELD;
			OverPressedCollider(input);
			Send(index, input, "OnDrag", null);
			return;
		}
		
		if (input.gamePhase >= InputPhase.SWIPELEFT && input.gamePhase <= InputPhase.SWIPEHELD)
		{
			input.gamePhase = InputPhase.SWIPEHELD;
		}
		else if (supportSwipes && input.lookingForSwipe)
		{
			input.gamePhase = SwipePhase(Inches(input._startPosition, input.position));
		}
		else
		{
			input.gamePhase = InputPhase.HELD;
		}
	}
	
	protected static void EndInput(int index, InputWrapper input)
	{
		if (input._ignored)
		{
			input._ignored = false;
			return;
		}
		
		if (input.hudPhase == InputPhase.NONE)
		{
			input.gamePhase = InputPhase.ENDED;
			return;
		}
		
		input.hudPhase = InputPhase.ENDED;
		// A lock that started during the press turns the click into a plain release.
		if (OverPressedCollider(input) && allowInput)
		{
			Send(index, input, "OnClick", null);
		}
		else
		{
			Send(index, input, "OnPress", false);
		}
		input.attachedObject = null;
		input._pressedCollider = null;
	}
	
	/// <summary>
	/// Moves clickInfo to where the touch now meets the pressed collider; false when it misses,
	/// leaving clickInfo at the last hit.
	/// </summary>
	protected static bool OverPressedCollider(InputWrapper input)
	{
		if (input._pressedCollider == null)
		{
			return false;
		}
		
		RaycastHit hit;
		if (!input._pressedCollider.Raycast(input._pressedOnHud ? input.hudRay : input.mainRay, out hit, Mathf.Infinity))
		{
			return false;
		}
		input.clickInfo = hit;
		return true;
	}
	
	protected static Vector2 Inches(Vector2 from, Vector2 to)
	{
		return new Vector2((to.x - from.x) / dpi, (to.y - from.y) / dpi);
	}
	
	/// <summary>
	/// The swipe for a movement in inches, or HELD below the swipe distance. Only up and down
	/// count unless horizontalSwiping is on.
	/// </summary>
	protected static InputPhase SwipePhase(Vector2 moved)
	{
		if (horizontalSwiping && Mathf.Abs(moved.x) >= swipeInches && Mathf.Abs(moved.x) > Mathf.Abs(moved.y))
		{
			return moved.x > 0f ? InputPhase.SWIPERIGHT : InputPhase.SWIPELEFT;
		}
		if (Mathf.Abs(moved.y) >= swipeInches)
		{
			return moved.y > 0f ? InputPhase.SWIPEUP : InputPhase.SWIPEDOWN;
		}
		return InputPhase.HELD;
	}
	
	protected static void Send(int index, InputWrapper input, string message, object value)
	{
		if (input.attachedObject == null)
		{
			return;
		}
		
		currentTouchIndex = index;
		if (value == null)
		{
			input.attachedObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			input.attachedObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
