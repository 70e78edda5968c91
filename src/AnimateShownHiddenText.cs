/*
 * Adds a tk2dTextMesh whose text is set alongside the inherited show animations. Commit follows
 * each text change so the mesh is rebuilt.
 */
using UnityEngine;

public class AnimateShownHiddenText : AnimateShownHidden
{
    public tk2dTextMesh textMesh;

    /// <summary>
    /// Overloads Show(callback) rather than overriding it, so that method stays callable and leaves
    /// the text unchanged.
    /// </summary>
    public virtual void Show(string text, System.Action callback = null)
    {
        base.Show(callback);
        textMesh.text = text;
        textMesh.Commit();
    }

    public virtual void ShowDelayed(string text, System.Action callback, float delay)
    {
        base.ShowDelayed(callback, delay);
        textMesh.text = text;
        textMesh.Commit();
    }

    public virtual void SetText(string text)
    {
        textMesh.text = text;
        textMesh.Commit();
    }

    public virtual void SnapShow(string text)
    {
        base.SnapShow();
        textMesh.text = text;
        textMesh.Commit();
    }
}
