using UnityEngine;

/// <summary>
/// The UI parts a scene holds for the classes under test: animated panels awake in the scene with
/// their easings set, and text meshes.
/// </summary>
public static class SceneParts
{
	public static T Panel<T>(string name) where T : AnimateShownHidden
	{
		T panel = new GameObject(name).AddComponent<T>();
		panel.showFunction = new SerializedGoKitEasing();
		panel.hideFunction = new SerializedGoKitEasing();
		return panel;
	}

	public static AnimateShownHiddenText Text(string name)
	{
		AnimateShownHiddenText text = Panel<AnimateShownHiddenText>(name);
		text.textMesh = text.gameObject.AddComponent<tk2dTextMesh>();
		return text;
	}

	/// <summary>
	/// A tinted panel; its renderer is set before it wakes, as in a scene.
	/// </summary>
	public static AnimateShownHiddenColor Tint(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		AnimateShownHiddenColor tint = go.AddComponent<AnimateShownHiddenColor>();
		tint.materialRenderer = go.AddComponent<MeshRenderer>();
		tint.showFunction = new SerializedGoKitEasing();
		tint.hideFunction = new SerializedGoKitEasing();
		go.SetActive(true);
		return tint;
	}
}
