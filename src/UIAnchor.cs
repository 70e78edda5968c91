/*
 * Snaps a HUD object once, in Awake, to an edge or corner of a given camera's view while keeping
 * its own z; because of ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;

public enum UIAnchorPoint{
	CENTER, TOP, BOTTOM, LEFT, RIGHT, TOPLEFT, TOPRIGHT, BOTTOMLEFT, BOTTOMRIGHT
}

[ExecuteInEditMode]
public class UIAnchor : MonoBehaviour {
	
	public Camera cam;
	
	public UIAnchorPoint anchor;
	
	public Vector2 offset;
	
	private void Awake(){
		if(!cam){
			return;
		}
		
		Vector3 pos = AnchoredCorner();
		pos.z = transform.position.z;
		transform.position = pos;
	}
	
	/// <summary>
	/// Maps the anchor to a viewport corner in world space. Edge anchors keep the current
	/// coordinate along that edge, so TOP keeps x and takes the top y, and LEFT keeps y and takes
	/// the left x. CENTER falls through to the current position.
	/// </summary>
	protected Vector2 AnchoredCorner(){
		Vector3 pos = transform.position;
		Vector2 p;
		switch(anchor){
		case UIAnchorPoint.TOP:
			p = cam.ViewportToWorldPoint(new Vector2(0.0f, 1.0f));
			p.x = pos.x;
			break;
		case UIAnchorPoint.BOTTOM:
			p = cam.ViewportToWorldPoint(new Vector2(0.0f, 0.0f));
			p.x = pos.x;
			break;
		case UIAnchorPoint.LEFT:
			p = cam.ViewportToWorldPoint(new Vector2(0.0f, 0.0f));
			p.y = pos.y;
			break;
		case UIAnchorPoint.RIGHT:
			p = cam.ViewportToWorldPoint(new Vector2(1.0f, 0.0f));
			p.y = pos.y;
			break;
		case UIAnchorPoint.TOPLEFT:
			p = cam.ViewportToWorldPoint(new Vector2(0.0f, 1.0f));
			break;
		case UIAnchorPoint.TOPRIGHT:
			p = cam.ViewportToWorldPoint(new Vector2(1.0f, 1.0f));
			break;
		case UIAnchorPoint.BOTTOMLEFT:
			p = cam.ViewportToWorldPoint(new Vector2(0.0f, 0.0f));
			break;
		case UIAnchorPoint.BOTTOMRIGHT:
			p = cam.ViewportToWorldPoint(new Vector2(1.0f, 0.0f));
			break;
		default:
			p = pos;
			break;
		}
		return p;
	}
}
