/*
 * Shows text like its base class, then resizes a sliced background mesh to the text's rendered
 * bounds.
 */
using UnityEngine;

public class AnimateShownHiddenBackground : AnimateShownHiddenText
{
    public SlicedMesh background;

    public override void Show(string text, System.Action callback)
    {
        base.Show(text, callback);
        FitToText();
    }

    public override void SnapShow(string text)
    {
        base.SnapShow(text);
        FitToText();
    }

    /// <summary>
    /// Measures at unit scale because mid-animation the transform may be scaled down, then restores
    /// the saved scale.
    /// </summary>
    protected void FitToText()
    {
        Vector3 savedScale = _transform.localScale;
        _transform.localScale = Vector3.one;
        background.FitToBounds(textMesh.renderer.bounds);
        _transform.localScale = savedScale;
    }
}
