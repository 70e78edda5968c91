/*
 * Turns its transform to the direction that BillboardManager supplies each frame, registering
 * itself in Start and unregistering on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Billboard : MonoBehaviour 
{
    public LinkedListNode<Billboard> node { get; protected set; }
    protected Transform _transform;

    void Start()
    {
        _transform = transform;
        // One node per billboard lets the manager unlink it directly; registration happens only if
        // a manager exists at Start.
        node = new LinkedListNode<Billboard>(this);
        if (BillboardManager.instance != null)
        {
            BillboardManager.instance.RegisterBillboard(node);
        }
    }

    void OnDestroy()
    {
        if (BillboardManager.instance != null)
        {
            BillboardManager.instance.UnregisterBillboard(node);
        }
    }

    public void UpdateDirection(Vector3 dir)
    {
        _transform.forward = dir;
    }
}
