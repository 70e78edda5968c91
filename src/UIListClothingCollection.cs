using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of a UIListClothingList: a UIListClothing cell per item, spread evenly across the
/// row's contentBounds. A cell's click equips its item on the edited outfit or takes it off.
/// </summary>
public class UIListClothingCollection : UIListElement<List<ClothingData>>
{
	public GameObject clothingPrefab;
	
	protected List<UIListClothing> _cells = new List<UIListClothing>();
	
	public UIListClothingList list
	{
		get { return _list as UIListClothingList; }
	}
	
	public List<ClothingData> items
	{
		get { return item; }
	}
	
	/// <summary>
	/// Cells follow the row's item count, added or removed at the end.
	/// </summary>
	public override void Refresh ()
	{
		while(_cells.Count > items.Count)
		{
			Destroy(_cells[_cells.Count - 1].gameObject);
			_cells.RemoveAt(_cells.Count - 1);
		}
		
		float width = contentBounds.size.x / list.columns;
		
		for(int i = 0; i < items.Count; i ++)
		{
			if(i < _cells.Count)
			{
				_cells[i].Refresh();
				continue;
			}
			
			UIListClothing cell = (Instantiate(clothingPrefab) as GameObject).GetComponent<UIListClothing>();
			cell.transform.parent = transform;
			cell.CenterToPosition(new Vector3(contentBounds.min.x + (i + 0.5f) * width, contentBounds.center.y, contentBounds.center.z));
			_cells.Add(cell);
			cell.Initialize(this, i);
			// Cells show and hide with their row, so they are never hidden on their own.
			cell.SnapShow();
		}
	}
	
	/// <summary>
	/// Puts the item at index on the edited outfit.
	/// </summary>
	public void SelectOutfit (int index)
	{
		list.menu.EquipClothing(items[index]);
	}
	
	/// <summary>
	/// Takes the list's type off the edited outfit.
	/// </summary>
	public void DeselectOutfit ()
	{
		list.menu.RemoveClothing(list.type);
	}
	
	/// <summary>
	/// Presses and clicks go to the cell under the touch.
	/// </summary>
	public override void OnPress (bool pressed)
	{
		UIListClothing cell = TouchedCell();
		if(cell != null)
		{
			cell.OnPress(pressed);
		}
	}
	
	public override void OnClick ()
	{
		UIListClothing cell = TouchedCell();
		if(cell != null)
		{
			cell.OnClick();
		}
	}
	
	protected UIListClothing TouchedCell ()
	{
		Ray ray = InputManager.inputs[0].hudRay;
		Plane plane = new Plane(-transform.forward, transform.position);
		float distance;
		plane.Raycast(ray, out distance);
		Vector3 local = transform.InverseTransformPoint(ray.GetPoint(distance));
		
		int i = Mathf.FloorToInt((local.x - contentBounds.min.x) / (contentBounds.size.x / list.columns));
		if(i < 0 || i >= _cells.Count)
		{
			return null;
		}
		return _cells[i];
	}
}
