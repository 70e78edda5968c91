/// <summary>
/// Button for one challenge slot. Each frame, while the level tester's selected tower differs from
/// the current one, it shows that slot's challenge instructions in lower case, or "none" for a
/// negative index. Clicking it reports its index to the tester.
/// </summary>
public class _TEMP_ChallengeButton : UIButton
{
	public int index;
	public _TEMP_LevelTest levelTest;
	public tk2dTextMesh instructions;
	
	private void Update()
	{
		TowerData curTower = GameState.currentTower;

		if( curTower == null )
			return;
			
		if( levelTest.selectedTower != curTower )
		{
			if( index < 0 ) 		
				instructions.text = "none";
			else
			{
				switch( index )
				{
					case 0:
						instructions.text = curTower.challenge0.instructions.ToLower();
						break;
	
					case 1:
						instructions.text = curTower.challenge1.instructions.ToLower();
						break;
	
					case 2:
						instructions.text = curTower.challenge2.instructions.ToLower();
						break;
				}
			}
			
			instructions.Commit();
		}
	}
	
	override protected void OnClick()
	{		
		base.OnClick();
		
		levelTest.ButtonClicked( index );
	}
}
