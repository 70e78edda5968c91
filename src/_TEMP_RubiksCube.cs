/*
 * Scrambles a 2x2x2 cube of eight pieces by applying a fixed move list backwards instantly. After
 * three seconds it plays the list forwards as tweens and gives every piece the solved material at
 * the end. _arrangedIndices maps each of the eight corner slots to the piece in it and is updated
 * after every turn. Each move turns two opposite faces at once, each on its own rotator, and
 * CallbackHelper starts the next move once both tweens report back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _TEMP_RubiksCube : MonoBehaviour {
		
	public const int setSize = 4;
	public Material solvedMaterial;
	
	public Transform[] pieces;
	
	/// <summary>
	/// Lists four slots in cyclic order around the face's axis; complement is the index of the
	/// opposite face on the same axis.
	/// </summary>
	protected class RotationSet{
		public int[] indices {get; protected set;}
		public Vector3 axis {get; protected set;}
		public int complement {get; protected set;}
		
		public RotationSet(int[] i, Vector3 a, int c){
			indices = i;
			axis = a;
			complement = c;
		}
		
		public int this [int i] {
			get {
				return indices[i];
			}
		}
	}
	
	protected struct RotationInfo{
		public int set0;
		public int set1;
		public int rotation0;
		public int rotation1;
		
		public RotationInfo(int s0, int r0, int s1, int r1){
			set0 = s0;
			set1 = s1;
			rotation0 = r0;
			rotation1 = r1;
		}
	}
	
	protected readonly RotationSet[] rotationSets = new RotationSet[]{
		new RotationSet(new int[]{0, 1, 5, 4}, Vector3.up, 1),
		new RotationSet(new int[]{2, 3, 7, 6}, Vector3.up, 0),
		new RotationSet(new int[]{1, 3, 7, 5}, Vector3.right, 3),
		new RotationSet(new int[]{0, 2, 6, 4}, Vector3.right, 2),
		new RotationSet(new int[]{0, 1, 3, 2}, Vector3.forward, 5),
		new RotationSet(new int[]{4, 5, 7, 6}, Vector3.forward, 4),
	};
	
	/// <summary>
	/// Each entry pairs two opposite faces with their quarter-turn counts, where a negative count
	/// turns the other way. The two faces never share a slot, so both can move at the same time.
	/// </summary>
	protected readonly RotationInfo[] _rotations = new RotationInfo[]{
		new RotationInfo(4, -5, 5, 3),
		new RotationInfo(0, 2, 1, -4),
		new RotationInfo(0, 5, 1, -1),
		new RotationInfo(4, -1, 5, 1),
		new RotationInfo(0, -1, 1, 2),
		new RotationInfo(4, 5, 5, -1),
		new RotationInfo(5, 5, 4, -3),
		new RotationInfo(0, 3, 1, -4),
		new RotationInfo(5, -4, 4, 1),
		new RotationInfo(0, 2, 1, -1),
	};
	
	protected int[] _arrangedIndices;
	
	/// <summary>
	/// Scratch copy that receives the new slot assignments while _arrangedIndices is still being
	/// read; it must equal _arrangedIndices between turns.
	/// </summary>
	protected int[] _tmpIndices;
	
	protected Transform _transform;
	
	protected Transform _rotator0;
	
	protected Transform _rotator1;
	
	private void Awake(){
		GoKitLite.init();
		
		_transform = transform;
		
		_arrangedIndices = new int[pieces.Length];
		_tmpIndices = new int[pieces.Length];
		
		_rotator0 = new GameObject("_rotator0").transform;
		_rotator0.parent = _transform;
		_rotator0.localPosition = Vector3.zero;
		_rotator0.localRotation = Quaternion.identity;
		
		_rotator1 = new GameObject("_rotator1").transform;
		_rotator1.parent = _transform;
		_rotator1.localPosition = Vector3.zero;
		_rotator1.localRotation = Quaternion.identity;
		
		for(int i = 0; i < pieces.Length; i++){
			int ind;
			Vector3 p = pieces[i].localPosition;
			// Slots follow the octant of the local position: slots 0 to 3 have z not above 0, and
			// within each group of four, y above 0 comes first and x above 0 gives the odd slot.
			if(p.z > 0.0f){
				if(p.y > 0.0f){	// y+ z+
					if(p.x > 0.0f){ //x+ y+ z+
						ind = 5;
					}else{ //x- y+ z+
						ind = 4;
					}
				}else{	// y- z+
					if(p.x > 0.0f){ //x+ y- z+
						ind = 7;
					}else{ //x- y- z+
						ind = 6;
					}
				}
			}else{ // z-
				if(p.y > 0.0f){	// y+ z-
					if(p.x > 0.0f){ //x+ y+ z-
						ind = 1;
					}else{ //x- y+ z-
						ind = 0;
					}
				}else{	// y- z-
					if(p.x > 0.0f){ //x+ y- z-
						ind = 3;
					}else{ //x- y- z-
						ind = 2;
					}
				}
			}
			_arrangedIndices[ind] = i;
			_tmpIndices[ind] = i;
		}
		
		
		// Applying the moves last to first with negated turns means the forward sequence in Solve
		// brings every piece back to where it started.
		for(int i = _rotations.Length - 1; i >= 0; i--){
			RotationInfo ri = _rotations[i];
			SpinSet(rotationSets[ri.set0], _rotator0, -ri.rotation0);
			SpinSet(rotationSets[ri.set1], _rotator1, -ri.rotation1);
		}
		
		StartCoroutine(DelayedSolve());
	}
	
	private void Update(){
		transform.Rotate(Vector3.up, 180.0f * Time.deltaTime, Space.World);
	}
	
	protected IEnumerator DelayedSolve(){
		yield return new WaitForSeconds(3.0f);
		Solve();
	}
	
	protected void Solve(int ind = 0){
		if(ind >= _rotations.Length){
			for(int i = 0; i < pieces.Length; i++){
				pieces[i].renderer.sharedMaterial = solvedMaterial;
			}
			return;
		}
		
		CallbackHelper cb = CallbackHelper.Get(delegate{
			Solve(ind + 1);
		}, 2);
		
		RotationInfo ri = _rotations[ind];
		AnimateSpinSet(rotationSets[ri.set0], _rotator0, ri.rotation0, cb.Callback);
		AnimateSpinSet(rotationSets[ri.set1], _rotator1, ri.rotation1, cb.Callback);
	}
	
	protected void SpinSet(RotationSet s, Transform rotator, int spins){
		rotator.localRotation = Quaternion.identity;
		// Each turn is -90 degrees about the axis, so spins of -5 rotate by +450.
		float a = (float)(spins * -90);
		Vector3 ax = s.axis;
		for(int i = 0; i < s.indices.Length; i++){
			int ind = _arrangedIndices[s[i]];
			// The pieces are parented to the freshly reset rotator so that a single rotation
			// carries all four; parenting them back keeps their new world placement.
			pieces[ind].parent = rotator;
		}
		rotator.Rotate(ax, a, Space.Self);
		
		for(int i = 0; i < s.indices.Length; i++){
			int ind = _arrangedIndices[s[i]];
			pieces[ind].parent = _transform;
			
			// The piece at position i moves to position i+spins mod 4. The C# remainder keeps the
			// sign, so with spins -5 and i 0 it gives -1, which is corrected to 3.
			int ind2 = i + spins;
			ind2 %= s.indices.Length;
			if(ind2 < 0)
				ind2 += s.indices.Length;
			_tmpIndices[s[ind2]] = ind;
		}
		
		for(int i = 0; i < _tmpIndices.Length; i++){
			_arrangedIndices[i] = _tmpIndices[i];
		}
	}
	
	protected void AnimateSpinSet(RotationSet s, Transform rotator, int spins, System.Action callback){
		rotator.localRotation = Quaternion.identity;
		float a = (float)(spins * -90);
		Vector3 ax = s.axis;
		for(int i = 0; i < s.indices.Length; i++){
			int ind = _arrangedIndices[s[i]];
			pieces[ind].parent = rotator;
		}
		
		// Slot bookkeeping waits until the tween ends and then calls back; the two faces of a move
		// are disjoint, so their completions can run in either order.
		System.Action<Transform> raCb = delegate(Transform tran) {
			for(int i = 0; i < s.indices.Length; i++){
				int ind = _arrangedIndices[s[i]];
				pieces[ind].parent = _transform;
				
				int ind2 = i + spins;
				ind2 %= s.indices.Length;
				if(ind2 < 0)
					ind2 += s.indices.Length;
				_tmpIndices[s[ind2]] = ind;
			}
			
			for(int i = 0; i < _tmpIndices.Length; i++){
				_arrangedIndices[i] = _tmpIndices[i];
			}
			
			if(callback != null){
				callback();
			}
		};
		GoKitLite.instance.localRotationTo(rotator, Random.Range(0.4f, 0.6f), ax * a, 0.0f, GoKitLiteEasing.Cubic.EaseOut, true, false).setCompletionHandler(raCb);
	}
}
