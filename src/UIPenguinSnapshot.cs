/*
 * Renders the penguin with its name into a 400 by 400 PNG and returns the file path. The name is
 * set first. The snapshot camera and then the HUD camera render into an 800 by 800 temporary
 * texture cleared to opaque black. A blit scales that down into a 400 by 400 texture, which is
 * read back into a Texture2D. Camera targets and the active render texture are reset and both
 * temporaries released before the PNG is written.
 */
using UnityEngine;

public class UIPenguinSnapshot : MonoBehaviour {

	//---------------------------------------
	// Public Members
	//---------------------------------------

	public Camera snapshotCamera;
	public Camera hudCamera;
	public tk2dTextMesh nameText;

	//---------------------------------------
	// Functions
	//---------------------------------------

	public string TakeSnapshot(string penguinName)
	{
		nameText.text = penguinName;
		nameText.Commit();

		RenderTexture temp = RenderTexture.GetTemporary(800, 800, 24, RenderTextureFormat.RGB565);
		RenderTexture clean = RenderTexture.GetTemporary(400, 400, 0, RenderTextureFormat.ARGB32);
		RenderTexture.active = temp;
		
		GL.Clear(true, true, new Color(0f, 0f, 0f, 1f));
		RenderTexture.active = null;
		
		snapshotCamera.aspect = 1f;
		snapshotCamera.targetTexture = temp;
		snapshotCamera.Render();

		hudCamera.aspect = 1f;
		hudCamera.targetTexture = temp;
		hudCamera.Render();
		
		Graphics.Blit(temp, clean);
		RenderTexture.ReleaseTemporary(temp);
		
		RenderTexture.active = clean;
		Texture2D snapshot = new Texture2D(400, 400, TextureFormat.ARGB32, false);
		snapshot.ReadPixels(new Rect(0f, 0f, 400f, 400f), 0, 0);
		snapshot.Apply();

		snapshotCamera.targetTexture = null;
		hudCamera.targetTexture = null;
		RenderTexture.active = null;

		RenderTexture.ReleaseTemporary(clean);

		// Every call writes the same file name, so each snapshot replaces the previous one.
		string snapshotFile = Application.persistentDataPath + "/temp_tex.png";
		System.IO.File.WriteAllBytes(snapshotFile, snapshot.EncodeToPNG());
		
		return snapshotFile;
	}
}
