/*
 * A MonoBehaviour component whose Awake callback is empty and does nothing.
 */
using UnityEngine;

public class Watermark : MonoBehaviour {
    void Awake()
    {
    }
}
