/*
 * Switches the dressing room camera on or off and forwards outfit and attachment changes to its
 * mannequin.
 */
using UnityEngine;

public class UIDressingRoom : MonoBehaviour {
  public Mannequin penguin;
  public Camera dressingCam;

  public void Show(PenguinCustomizationInfo outfit) {
    dressingCam.enabled = true;
    penguin.Outfit(outfit);
  }

  public void Hide() {
    dressingCam.enabled = false;
  }

  public void AddAttachment(ClothingData data) {
    penguin.Attach(data);
  }

  public void RemoveAttachment(AttachmentType type) {
    penguin.Detach(type);
  }

  public void EquipCollectorSet(CollectorSet set) {
    penguin.Outfit(set);
  }
}
