/*
 * Every late update, shows the first energy entries and hides the rest; e.g. energy 2 of four
 * shows indices 0 and 1, and the initial -1 hides all of them.
 */
using UnityEngine;

public class UIEnergyDisplay : MonoBehaviour {
  public GameObject[] energies;

  protected int energy = -1;

  private void LateUpdate() {
    for (int i = 0; i < energies.Length; ++i) {
      if (i >= energy) {
        energies[i].SetActive(false);
      }
      else {
        energies[i].SetActive(true);
      }
    }
  }
}
