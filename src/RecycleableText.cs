/*
 * Pooled floating text: DoEffect places the text, restores its opacity and then, over 0.75 seconds
 * with a quadratic ease-in, moves it by move while fading it out, freeing it to the pool when
 * done.
 */
using UnityEngine;
using System.Collections.Generic;

//template recycling for TK2D fonts
public class RecycleableText : RecycleableObject
{
    public tk2dTextMesh text;
    public Vector3 move;

    protected Color _c0;
    protected Color _c1;
    protected Vector3 _start;
    protected Vector3 _end;

    public override void OnAdd(ObjectRecycler r, RecycleableObject prefab, LinkedListNode<RecycleableObject> node)
    {
        base.OnAdd(r, prefab, node);
	
        // The colour the text has when added to the pool becomes the start colour; the end colour
        // is the same colour at zero alpha.
        _c0 = text.color;
        _c1 = new Color(_c0.r, _c0.g, _c0.b, 0);
    }

    public void DoEffect(Vector3 position)
    {
        _start = position;
        _end = _start + move;
	
        _transform.position = _start;
        // Restoring the start colour each run keeps fades from earlier uses from carrying over;
        // Commit makes tk2d rebuild the text with the new colour.
        text.color = _c0;
        text.Commit();

        GoKitLite.instance.customAction(_transform, .75f, DoTextEffect, 0f, GoKitLiteEasing.Quadratic.EaseIn, false)
            .setCompletionHandler((t) => { Free();});
    }

    protected void DoTextEffect(Transform trans, float t)
    {
        // Receives the eased progress t from 0 to 1 and blends both position and colour by it.
        _transform.position = Vector3.Lerp(_start, _end, t);
        text.color = Color.Lerp(_c0, _c1, t);
        text.Commit();
    }
}
