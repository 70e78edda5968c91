using UnityEngine;

/// <summary>
/// Shows the current challenge instructions for the tower selected in GameState. Whenever the
/// selection changes, it resets that tower's challenge to -1, and it rebuilds the text only when
/// the tower or its challenge has changed.
/// </summary>
public class _TEMP_LevelTest : MonoBehaviour {
	
	protected bool _dirty;
	
	public TowerData selectedTower {get; protected set;}
	
	public tk2dTextMesh currentChallenge;
	
	private void Awake(){
		Destroy(gameObject);
	}
	
	private void LateUpdate(){
		if(selectedTower != GameState.currentTower){
			selectedTower = GameState.currentTower;
			if(selectedTower != null){
				selectedTower.SetChallenge(-1);
			}
			_dirty = true;
		}
		if(selectedTower == null || !_dirty){
			_dirty = false;
			return;
		}
		string cString;
		if(selectedTower.currentChallenge != null){
			cString = selectedTower.currentChallenge.instructions;
		}else{
			cString = "none";
		}
		currentChallenge.text = cString.ToLower();
		currentChallenge.Commit();
		_dirty = false;
	}
	
	public void ButtonClicked(int ind){
		if(selectedTower == null){
			return;
		}
		// Setting the flag here makes the next LateUpdate rebuild the text for the new challenge.
		_dirty = true;
		selectedTower.SetChallenge(ind);
	}
	
}
