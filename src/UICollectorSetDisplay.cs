/*
 * Shows one collector set at a time, on a mannequin and in four clothing slots, with previous and
 * next paging and an equip button. SelectIndex is the single path for every selection: it checks
 * the index, updates the paging buttons and the display, then calls Refresh, which decides whether
 * equip is offered.
 */
using UnityEngine;

public class UICollectorSetDisplay : MonoBehaviour {
  public UIOutfitsMenu menu;
  public Mannequin mannequin;
  public tk2dTextMesh setName;
  public UIClothingImage hatImage;
  public UIClothingImage torsoImage;
  public UIClothingImage accessoryImage;
  public UIClothingImage skinImage;
  public GameObject previousButton;
  public GameObject nextButton;
  public GameObject equipButton;
  public GameObject clothingInfo;
  public Material unavailableClothing;

  protected int _selectedSet;

  public void Select() {
    SelectIndex(0);
    clothingInfo.SetActive(false);
  }

  public void SelectIndex(int ind) {
    // Out-of-range indices are ignored, so SelectNext on the last set or SelectPrevious on the
    // first does nothing.
    if (ind >= ProgressKeeper.wardrobe.collectorSets.Length || ind < 0)
      return;

    _selectedSet = ind;

    previousButton.SetActive(_selectedSet > 0);
    nextButton.SetActive(_selectedSet < ProgressKeeper.wardrobe.collectorSets.Length - 1);

    var set = ProgressKeeper.wardrobe.collectorSets[_selectedSet];
    mannequin.Outfit(set);

    // Outfit dresses the mannequin first; each piece the set still needs is then overdrawn with
    // the unavailable material.
    if (set.needsHat)
      mannequin.hat.SetMaterial(unavailableClothing);
    if (set.needsTorso)
      mannequin.torso.SetMaterial(unavailableClothing);
    if (set.needsAccessory)
      mannequin.accessory.SetMaterial(unavailableClothing);
    // The body is also greyed when an incomplete set has no skin of its own.
    if (set.needsSkin || (!set.complete && set.skin == null))
      mannequin.SetMaterial(unavailableClothing);

    hatImage.SetClothing(set.hat);
    torsoImage.SetClothing(set.torso);
    accessoryImage.SetClothing(set.accessory);
    skinImage.SetClothing(set.skin);

    setName.text = set.name;
    setName.Commit();

    Refresh();
  }

  public void SelectNext() {
    SelectIndex(_selectedSet + 1);
  }

  public void SelectPrevious() {
    SelectIndex(_selectedSet - 1);
  }

  public void EquipCurrent() {
    menu.SelectCollectorSet(ProgressKeeper.wardrobe.collectorSets[_selectedSet]);
    Refresh();
  }

  public void Refresh() {
    var set = ProgressKeeper.wardrobe.collectorSets[_selectedSet];
    // Equip is offered only for equippable sets that the current outfit does not already complete.
    var show = set.equippable && !menu.outfit.CollectorSetComplete(set);
    equipButton.SetActive(show);
  }
}
