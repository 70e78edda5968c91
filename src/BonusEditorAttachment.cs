/*
 * Draws scene-view guides for a bonus area: a 20 by 10 outline, coloured dividers and a faint unit
 * grid.
 */
using UnityEngine;

public class BonusEditorAttachment : MonoBehaviour 
{
	protected const int bpm = 120;
	public string bonusName;

	void OnDrawGizmos()
	{
		Gizmos.matrix = this.transform.localToWorldMatrix;
		this.transform.position = Vector3.zero;

		Gizmos.DrawWireCube(Vector3.zero, new Vector3(20f, 10f, 2));

		float iW = 2;
		float W = (2 * iW);
		// The step is 20/(2*2) = 5, so the dividers fall at x = -10, -5, 0, 5 and 10, alternating
		// yellow and white.
		float cells = (20f / W);

		float x = -10f;

		bool toggle = true;

		float y = -10f;

		while(x <= 10f) 
		{
			if(toggle)
				Gizmos.color = Color.yellow;
			else
				Gizmos.color = Color.white;
			toggle = !toggle;
			Gizmos.DrawLine(new Vector3(x, y, 0), new Vector3(x, -(y), 0));
			x += cells;
		}

		int xGridCount = 22;
		int yGridCount = 10;

		Gizmos.color = new Color(1, 1, 1, 0.25f);

		for(int i = 0; i < xGridCount; i++)
		{
			// The -0.5 offset runs 22 lines from -10.5 to 10.5, which centres the cells on
			// integers.
			float xp = -10f + i - 0.5f;
			Vector3 start = new Vector3(xp, 5f, 0);
			Vector3 end = new Vector3(xp, -5f, 0);
			Gizmos.DrawLine(start, end);
		}

		for(int i = 1; i < yGridCount; i++)
		{
			float yp = 5f - i;
			Vector3 start = new Vector3(-10.5f, yp, 0);
			Vector3 end = new Vector3(10.5f, yp, 0);
			Gizmos.DrawLine(start, end);
		}
	}
}
