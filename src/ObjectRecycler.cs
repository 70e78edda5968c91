/*
 * Pools instances of one RecycleableObject prefab, moving their linked-list nodes between three
 * lists: active, inactive, and freed but still active. nextFree takes from freed-active first,
 * then inactive, then creates a new instance if allowed, and otherwise takes back the oldest
 * active one. Each object carries its own node, so moves never allocate and a free can check which
 * list the object is in. The object's OnAdd, OnRecycled and OnFree hooks are called at the
 * matching points.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectRecycler
{
    private RecycleableObject prefabObject;
    public RecycleableObject PrefabObject
    {
        get
        {
            return prefabObject;
        }
    }
    
    /// <summary>
    /// Every object in the pool sits in exactly one of these three lists.
    /// </summary>
    private LinkedList<RecycleableObject> activeObjects = new LinkedList<RecycleableObject>();
    private LinkedList<RecycleableObject> inactiveObjects = new LinkedList<RecycleableObject>();
    
    /// <summary>
    /// Objects released through FreeObjectActive stay visible here until FreeActiveObjects
    /// deactivates them.
    /// </summary>
    private LinkedList<RecycleableObject> freedActiveObjects = new LinkedList<RecycleableObject>();
    
    /// <summary>
    /// When false, a request with no free object reuses the oldest active one instead of creating a
    /// new instance.
    /// </summary>
    private bool generateNew;
    
    public ObjectRecycler(RecycleableObject r, int totalObjectsAtStart, bool n = true)
    {
        prefabObject = r;
        
        for (int i = 0; i < totalObjectsAtStart; i++)
        {
            // Preallocated objects are deactivated and parked in the inactive list before any
            // request.
            RecycleableObject newObject = AddNew();
            newObject.SetActive(false);
            inactiveObjects.AddFirst(newObject.recyclerNode);
        }
        
        generateNew = n;
    }

    /// <summary>
    /// The getter changes state: it moves or creates an object, puts it at the front of the active
    /// list, and calls OnRecycled on it.
    /// </summary>
    public RecycleableObject nextFree
    {
        get
        {
            RecycleableObject newFree;
            
            LinkedListNode<RecycleableObject> freeActive = freedActiveObjects.First;
            LinkedListNode<RecycleableObject> inactive = inactiveObjects.First;
            
            if (freeActive != null)
            {
                // LinkedList.AddFirst throws if a node still belongs to another list, so each node
                // is removed before it is re-added.
                freedActiveObjects.RemoveFirst();
                activeObjects.AddFirst(freeActive);
                newFree = freeActive.Value;
            }
            else if (inactive != null)
            {
                inactiveObjects.RemoveFirst();
                activeObjects.AddFirst(inactive);
                newFree = inactive.Value;
            }
            else if (generateNew)
            {
                newFree = AddNew();
                activeObjects.AddFirst(newFree.recyclerNode);
            }
            else
            {
                // The last active node is the one handed out longest ago, because every request
                // adds to the front; it gets OnFree before being handed out again.
                LinkedListNode<RecycleableObject> intrusivePick = activeObjects.Last;
                activeObjects.RemoveLast();
                activeObjects.AddFirst(intrusivePick);

                newFree = intrusivePick.Value;
                newFree.OnFree();
            }

            newFree.OnRecycled();
            
            return newFree;
        }
    }
    
    public void FreeObject(RecycleableObject objectToFree)
    {
        LinkedListNode<RecycleableObject> cachedNode = objectToFree.recyclerNode;
        
        // Freeing an object that is not active is ignored, so freeing it twice has no effect.
        if (cachedNode.List != activeObjects)
        {
            return;
        }
        
        activeObjects.Remove(cachedNode);
        inactiveObjects.AddFirst(cachedNode);
        
        objectToFree.OnFree();
        objectToFree.SetActive(false);
    }
    
    public void FreeObjectActive(RecycleableObject objectToFree)
    {
        LinkedListNode<RecycleableObject> cachedNode = objectToFree.recyclerNode;
        
        if (cachedNode.List != activeObjects)
        {
            return;
        }
        
        activeObjects.Remove(cachedNode);
        freedActiveObjects.AddFirst(cachedNode);
        
        objectToFree.OnFree();
    }

    /// <summary>
    /// Moves every freed-active object to the inactive list and deactivates it, saving the next
    /// node before each move.
    /// </summary>
    public void FreeActiveObjects()
    {
        var currentNode = freedActiveObjects.First;
        LinkedListNode<RecycleableObject> nextNode;
        while (currentNode != null)
        {
            nextNode = currentNode.Next;

            freedActiveObjects.Remove(currentNode);
            inactiveObjects.AddFirst(currentNode);

            currentNode.Value.SetActive(false);
            
            currentNode = nextNode;
        }
    }

    public void FreeAll()
    {
        var currentNode = activeObjects.First;
        LinkedListNode<RecycleableObject> nextNode;
        while (currentNode != null)
        {
            nextNode = currentNode.Next;
            // The next node is saved first because FreeObject unlinks the current one.
            FreeObject(currentNode.Value);
            currentNode = nextNode;
        }
    }
    
    public void OperateOnActiveObjects(System.Action<RecycleableObject> action)
    {
        var currentNode = activeObjects.First;
        LinkedListNode<RecycleableObject> nextNode;
        while (currentNode != null)
        {
            // Reading Next before calling action lets the action free the current object without
            // breaking the walk.
            nextNode = currentNode.Next;
            action(currentNode.Value);
            currentNode = nextNode;
        }
    }
    
    private RecycleableObject AddNew()
    {
        // The node is passed to OnAdd; the list code relies on recyclerNode being that node.
        RecycleableObject newObject = Object.Instantiate(prefabObject) as RecycleableObject;
        var node = new LinkedListNode<RecycleableObject>(newObject);
        newObject.OnAdd(this, prefabObject, node);
        return newObject;
    }
}
