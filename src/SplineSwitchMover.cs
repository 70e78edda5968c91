/*
 * Both Start and Update are empty, so the component adds no behaviour.
 */
using UnityEngine;

public class SplineSwitchMover : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
