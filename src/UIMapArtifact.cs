/*
 * Shows the first N piece meshes when N pieces are collected. For example, with three pieces, a
 * value of 2 shows pieces 0 and 1 and hides piece 2.
 */
using UnityEngine;

public class UIMapArtifact : MonoBehaviour {

	public MeshFilter[] pieces;

	protected int _collectedPieces;

	public int collectedArtifactPieces {
		get { return _collectedPieces; }
		set {
			_collectedPieces = value;
			for (int i = 0; i < pieces.Length; i++) {
				if (i >= _collectedPieces) {
					pieces[i].gameObject.SetActive(false);
				} else {
					pieces[i].gameObject.SetActive(true);
				}
			}
		}
	}
}
