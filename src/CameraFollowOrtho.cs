/*
 * Moves an orthographic camera each LateUpdate so a followed transform sits at a fixed horizontal
 * spot in the view, clamped between the level's bottom and top. Zoom (height, the orthographic
 * half-height) eases between camera points keyed to GameState.time, or shrinks near the level end
 * when snapToEnd is set. Init must run first, as it caches the camera and transform the other
 * methods use.
 */
using UnityEngine;

public class CameraFollowOrtho : MonoBehaviour
{
	public const float minHeight = 5f;
	public const float defaultHeight = 10f;
	
	[HideInInspector]
	public Transform follow;
	[HideInInspector]
	public float height = defaultHeight;
	[HideInInspector]
	public bool transitioning;
	[HideInInspector]
	public bool snapToEnd;
	[HideInInspector]
	public float playerCenter;
	
	[HideInInspector]
	public float levelHeight;

	protected GRList<CameraPoint> _cameraPoints;
	/// <summary>
	/// Setting the points restarts zoom progress from the first point, so the list needs at least
	/// one entry; a point at position p is reached at time (p+60)/10, so -55 gives 0.5.
	/// </summary>
	public GRList<CameraPoint> cameraPoints {
		get{return _cameraPoints;}
		set {
			_cameraPoints = value;
			_cameraPointIndex = 0;
			_previousPosition = 0;
			_previousSize = _cameraPoints[0].size;
			_nextPosition = (_cameraPoints[_cameraPointIndex].position+60)/defaultHeight;
		}
	}
	protected Transform _transform;
	protected Camera _camera;

	public bool upsideDown {
		get {
			Challenge c = null;
			if (GameState.currentTower != null)
				c = GameState.currentTower.currentChallenge;
			if (c != null && c.type == ChallengeType.UPSIDEDOWN)
				return true;
			return false;		
		}
	}

	public Vector3 targetCenter {
		get {
			Vector3 v = upsideDown ? new Vector3(0.75f, 0, CameraFollowOrtho.defaultHeight) : new Vector3(0.25f, 0, CameraFollowOrtho.defaultHeight);
			return _camera.ViewportToWorldPoint(v);
		}
	}

	protected int _cameraPointIndex;
	protected float _previousSize;
	protected float _nextPosition;
	protected float _previousPosition;
	void LateUpdate ()
	{
		if (transitioning)
			return;
		if (_cameraPoints != null && _cameraPointIndex < _cameraPoints.count && GameState.time >= 0) {
			float p = GameState.time;
			// f is the eased fraction of the way from the previous point's time to the next one's,
			// and Lerp blends the previous size toward this point's size by it.
			float f = EaseTime((p - _previousPosition) / (_nextPosition - _previousPosition));
			height = Mathf.Lerp(_previousSize, _cameraPoints[_cameraPointIndex].size, f);
			// Once time passes this point, its size becomes the new start and the index advances;
			// after the last point the block is skipped and height keeps its last value.
			if(GameState.time > _nextPosition) {
				_previousSize = _cameraPoints[_cameraPointIndex].size;
				_previousPosition = _nextPosition;
				_cameraPointIndex++;
				if(_cameraPointIndex < _cameraPoints.count) {
					_nextPosition = (_cameraPoints[_cameraPointIndex].position+60)/defaultHeight;
				}
			}
		}

		Vector3 v = targetCenter;
		// The x offset places the followed transform at the world point under viewport x 0.25, or
		// 0.75 when upside down.
		Vector3 downCorner = new Vector3(_transform.position.x - v.x, playerCenter * _camera.orthographicSize*2, _transform.position.z);
		Vector3 wantedPosition = follow.position + downCorner;

		if (snapToEnd) {
			float width = _camera.aspect*height;
			float end = GameState.levelEnd+20f-wantedPosition.x;
			// When the distance to 20 units past the level end is below the half-width, zoom in so
			// the view ends there: aspect 1.5 and end 9 give height 6, while end 6 gives 4, raised
			// to minHeight 5.
			if(end < width) {			
				height = Mathf.Max(end/_camera.aspect, CameraFollowOrtho.minHeight);	
			}
		}

		if (this.height != _camera.orthographicSize) {
			_camera.orthographicSize = height;
			// Scaling by height/defaultHeight keeps children the same size on screen; height 5
			// gives scale 0.5.
			_transform.localScale = new Vector3(height/CameraFollowOrtho.defaultHeight, height/CameraFollowOrtho.defaultHeight, 1);
		}

		Vector2 lowCorner = new Vector2(_camera.orthographicSize*_camera.aspect, _camera.orthographicSize);

		Vector2 min = new Vector2(float.NegativeInfinity, GameState.levelBottom + lowCorner.y); 
		Vector2 max = new Vector2(float.PositiveInfinity, GameState.levelTop - lowCorner.y);

		if (snapToEnd)
			max.x = GameState.levelEnd + 20f - lowCorner.x;

		float yScale = (max.y - min.y) / levelHeight;

		wantedPosition.x = Mathf.Clamp(wantedPosition.x, min.x, max.x);
		wantedPosition.y = Mathf.Clamp(wantedPosition.y*yScale, min.y, max.y);

		_transform.position = wantedPosition;
	}

	public void Init(Transform f, float height) {
		this.follow = f;
		this._camera = this.camera;
		_camera.orthographicSize = CameraFollowOrtho.defaultHeight;
		this._transform = this.transform;
		// Upside-down challenges roll the camera 180 degrees.
		_transform.eulerAngles = upsideDown ? new Vector3(0, 0, 180) : Vector3.zero;
		levelHeight = height;
	}

	public void Snap() {
		Vector3 v = targetCenter; 
		// The vertical offset is dropped, so the camera lands at the followed y.
		Vector3 horizPos = new Vector3 (_transform.position.x - v.x, 0, _transform.position.z);
		_transform.position = follow.position + horizPos;

		_cameraPointIndex = 0;
		_previousPosition = 0;
		if(_cameraPoints != null) {
			_previousSize = _cameraPoints[0].size;
			_nextPosition = (_cameraPoints[_cameraPointIndex].position+60)/defaultHeight;
		}
	}

	/// <summary>
	/// LateUpdate overwrites this position and height on its next run unless transitioning is true.
	/// </summary>
	public void CenterPoint(Vector3 point, float scale) {
		Vector3 position = new Vector3(point.x, point.y, _transform.position.z);
		_transform.position = position;
		this.height = scale;
		_camera.orthographicSize = scale;
		_transform.localScale = new Vector3(height/CameraFollowOrtho.defaultHeight, height/CameraFollowOrtho.defaultHeight, 1);
	}

	protected float EaseTime(float t) 
	{
		// Quadratic ease-in-out: t 0.25 gives 0.125, t 0.75 gives 0.875 and t 1 gives 1.
		if ((t*=2) < 1)
			return 0.5f * t * t;
		float c = -0.5f;
		float c2 = t-1;
		t = c2;
		return c * ((t)*(t-2) - 1);
	}

}
