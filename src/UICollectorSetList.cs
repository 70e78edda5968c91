/*
 * Fills the list with a copy of the wardrobe's collector sets. Before that, it moves its bottom
 * edge up to the top of the info panel's content and shifts the sliced background by the same
 * offset.
 */
using System.Collections.Generic;

public class UICollectorSetList : UIList<CollectorSet> {
  public UIOutfitsMenu menu;
  public UIClothingInfo info;
  public SlicedMultiMesh background;

  public override void Initialize() {
    base.Initialize();
    var min = bounds.min;
    var newMin = min;
    // Converts the info panel's content top into this list's local space so the two y values can
    // be compared.
    newMin.y = _transform.InverseTransformPoint(info.transform.TransformPoint(info.contentBounds.max)).y;
    var offset = newMin.y - min.y;
    background.SetOffsets(0f, offset, 0f, 0f);
    bounds.min = newMin;

    var sets = new List<CollectorSet>(ProgressKeeper.wardrobe.collectorSets);

    base.Initialize(sets);
  }
}
