/*
 * Adds nothing to UIMapElement, so it uses the base element behaviour unchanged.
 */
using UnityEngine;

public class UIMapConstruction : UIMapElement {



}
