/*
 * Keeps one persistent manager that points every registered billboard along the main camera's
 * forward direction in LateUpdate. Initialize creates the manager on demand, and billboards add
 * and remove their own list nodes. A second manager destroys itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillboardManager : MonoBehaviour 
{
    public static BillboardManager instance { get; protected set; }
    protected LinkedList<Billboard> _billboards;
    protected Camera _mainCam;
    protected Transform _cameraTransform;

    public static void Initialize()
    {
        if (instance != null)
        {
            return;
        }

        GameObject manager = new GameObject("_billboardManager");
        manager.AddComponent<BillboardManager>();
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        _billboards = new LinkedList<Billboard>();

        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        instance = null;
    }

    void LateUpdate()
    {
        // Camera.main is read every frame, but the cached transform is refetched only when the
        // camera changes; with no main camera, no billboard is updated.
        Camera mainCam = Camera.main;
        if (_mainCam != mainCam)
        {
            _mainCam = mainCam;
            _cameraTransform = (_mainCam == null) ? null : _mainCam.transform;
        }

        if (_cameraTransform == null)
        {
            return;
        }

        // All billboards get the same direction, parallel to the view rather than aimed at the
        // camera's position.
        Vector3 dir = _cameraTransform.forward;

        for (LinkedListNode<Billboard> node = _billboards.First; node != null; node = node.Next)
        {
            node.Value.UpdateDirection(dir);
        }
    }

    public void RegisterBillboard(LinkedListNode<Billboard> node)
    {
        // A node that is already in a list is ignored, since LinkedList.AddLast throws for a node
        // owned by a list.
        if (node.List != null)
        {
            return;
        }
        _billboards.AddLast(node);
    }

    public void UnregisterBillboard(LinkedListNode<Billboard> node)
    {
        if (node == null)
        {
            return;
        }

        // Nodes that belong to another list, or were already removed, are left alone.
        if (node.List != _billboards)
        {
            return;
        }

        _billboards.Remove(node);
    }
}
