using UnityEngine;

/// <summary>
/// The parts the scene builders and the tests share: objects under a parent, children of prefabs,
/// the game's prefabs, animated panels and text meshes, a tinted panel, and the presses and taps
/// that reach the game through EngineHost's mouse.
/// </summary>
public static class SceneParts
{
	public static GameObject Child(Transform parent, string name, Vector3 localPosition, int layer = CollisionLayers.UI)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject PrefabChild(GameObject prefab, string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.transform.parent = prefab.transform;
		return go;
	}

	/// <summary>
	/// The component of the prefab at the Resources path.
	/// </summary>
	public static T Prefab<T>(string path) where T : Component
	{
		return (Resources.Load(path) as GameObject).GetComponent<T>();
	}

	/// <summary>
	/// An animated panel (its easings are made by AddComponent, as a scene's are); ignoreTimescale
	/// makes it animate in real time.
	/// </summary>
	public static T Widget<T>(Transform parent, string name, Vector3 localPosition, bool ignoreTimescale = false) where T : AnimateShownHidden
	{
		T w = Child(parent, name, localPosition).AddComponent<T>();
		w.ignoreTimescale = ignoreTimescale;
		return w;
	}

	public static AnimateShownHiddenText TextWidget(Transform parent, string name, Vector3 localPosition, bool ignoreTimescale = false)
	{
		AnimateShownHiddenText w = Widget<AnimateShownHiddenText>(parent, name, localPosition, ignoreTimescale);
		w.textMesh = w.gameObject.AddComponent<tk2dTextMesh>();
		return w;
	}

	public static tk2dTextMesh Text(Transform parent, string name, Vector3 localPosition)
	{
		return Child(parent, name, localPosition).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// A tinted panel; its renderer is set before it wakes, as in a scene.
	/// </summary>
	public static AnimateShownHiddenColor Tint(Transform parent, string name)
	{
		GameObject go = Child(parent, name, Vector3.zero);
		go.SetActive(false);
		AnimateShownHiddenColor tint = go.AddComponent<AnimateShownHiddenColor>();
		tint.materialRenderer = go.AddComponent<MeshRenderer>();
		go.SetActive(true);
		return tint;
	}

	/// <summary>
	/// Holds the mouse at the screen point for the frames, then lets go for one frame.
	/// </summary>
	public static void Press(Vector3 screen, int frames)
	{
		EngineHost.SetMouse(screen, true);
		EngineHost.Frames(frames);
		EngineHost.SetMouse(screen, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// A press and release of the mouse (touch 0), one frame each, where the camera sees the world
	/// point.
	/// </summary>
	public static void Tap(Camera camera, Vector3 world)
	{
		Vector3 v = camera.WorldToViewportPoint(world);
		Press(new Vector3(v.x * Screen.width, v.y * Screen.height, 0f), 1);
	}
}
