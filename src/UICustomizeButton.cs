/*
 * Dresses the button's mannequin in the first saved outfit and shows a badge with the number of
 * available clothing items, hidden when that number is zero.
 */
using UnityEngine;

public class UICustomizeButton : UIMessageButton {
  public Mannequin penguin;
  public tk2dTextMesh notificationCount;

  private void Start() {
    Refresh();
  }

  public void Refresh() {
    penguin.Outfit(ProgressKeeper.wardrobe.outfits[0]);

    var avail = ProgressKeeper.AvailableClothingItems();
    notificationCount.gameObject.SetActive(avail > 0);
    notificationCount.text = avail.ToString();
    notificationCount.Commit();
  }
}
