/*
 * Downloads remote textures by id and caches at most CAPACITY of them. Each id maps to a
 * linked-list node held in either the active list (in use) or the inactive list (released by
 * RemoveImage). A new download reuses the oldest inactive node when the cache is full and fails
 * with a null callback when nothing is inactive. Downloads run as coroutines on the supplied
 * MonoBehaviour, since this class is not one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RemoteImageManager
{
    protected const int CAPACITY = 50;

    protected MonoBehaviour _surrogate;
    protected Dictionary<string, LinkedListNode<Texture2D>> _ids;
    protected LinkedList<Texture2D> _activeImages;
    protected LinkedList<Texture2D> _inactiveImages;

    public RemoteImageManager(MonoBehaviour mb)
    {
        _surrogate = mb;
	
        _ids =  new Dictionary<string, LinkedListNode<Texture2D>>();
        _activeImages = new LinkedList<Texture2D>();
        _inactiveImages = new LinkedList<Texture2D>();
    }

    public void AddImage(string id, string url, System.Action<Texture2D> callback)
    {
        Debug.Log("Adding image: "+id+": "+url);
        if (string.IsNullOrEmpty(id))
        {
            Debug.Log("Id is null: "+id);
            return;
        }
	
        if (string.IsNullOrEmpty(url))
        {
            Debug.Log("Url is null: "+url);
            return;
        }
	
        // A known id is moved back to the active list and answered at once; while its first
        // download is still running, node.Value is null.
        if (_ids.ContainsKey(id))
        {
            LinkedListNode<Texture2D> node = _ids[id];
		
            if (node.List != _activeImages)
            {
                _inactiveImages.Remove(node);
                _activeImages.AddLast(node);
            }
		
            if (callback != null)
            {
                callback(node.Value);
            }
            return;
        }
	
        _surrogate.StartCoroutine(DoAddImage(id, url, callback));
    }

    public void RemoveImage(string id)
    {
        if (!_ids.ContainsKey(id)){ return;}
	
        LinkedListNode<Texture2D> node = _ids[id];
	
        // An id that is already inactive is left where it is; otherwise it goes to the end of the
        // inactive list, so the one released longest ago is evicted first.
        if (node.List == _inactiveImages){return;}
	
        _activeImages.Remove(node);
        _inactiveImages.AddLast(node);
    }

    protected IEnumerator DoAddImage(string id, string url, System.Action<Texture2D> callback)
    {
        LinkedListNode<Texture2D> node = null;
	
        // The cap counts both lists. At 50 with three inactive, the oldest inactive node is
        // reused; at 50 with none inactive, the request gets null.
        if (_activeImages.Count + _inactiveImages.Count >= CAPACITY)
        {
            if (_inactiveImages.First == null)
            {
                Debug.Log("out of space for images!");
                if (callback != null)
                {
                    callback(null);
                }
                yield break;
            }
		
            node = _inactiveImages.First;
            _inactiveImages.RemoveFirst();
            // Loaded textures carry their id as name (set below), so the evicted id can be removed
            // directly; a node that never got a texture needs a search instead.
            if (node.Value != null)
            {
                _ids.Remove(node.Value.name);
            }
            else
            {
                RemoveIdForNode(node);
            }
            node.Value = null;
        }
        else
        {
            node = new LinkedListNode<Texture2D>(null);
        }
	
        // The id is registered before downloading, so a repeat AddImage during the download finds
        // this node rather than starting another.
        _ids.Add(id, node);
        _activeImages.AddLast(node);
	
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("Error attempting to load image: "+www.error);
            // Cleans up only if the id still points to this node, because the node may have been
            // evicted and given to another id during the download.
            if (_ids.ContainsKey(id) && _ids[id] == node)
            {
                _ids.Remove(id);
                node.List.Remove(node);
            }
            if (callback != null)
            {
                callback(null);
            }
            yield break;
        }
	
        Texture2D tex = www.texture;
	
        if (tex == null)
        {
            Debug.Log("no texture data returned: "+url);
            yield break;
        }
	
        tex.name = id;
	
        node.Value = tex;
	
        Debug.Log("Image added: "+id+": "+url);
        if (callback != null)
        {
            callback(tex);
        }
    }

    /// <summary>
    /// Linear search for the id whose value is this node; it returns right after the removal, so
    /// the dictionary is never iterated once it has changed.
    /// </summary>
    private void RemoveIdForNode(LinkedListNode<Texture2D> node)
    {
        foreach (KeyValuePair<string, LinkedListNode<Texture2D>> pair in _ids)
        {
            if (pair.Value == node)
            {
                _ids.Remove(pair.Key);
                return;
            }
        }
    }
}
