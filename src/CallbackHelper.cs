/*
 * Pools countdown objects that run a callback once Callback has been called a set number of times.
 * Get creates the shared static active and inactive lists on first use, reuses an inactive helper
 * when one exists and resets its counters. After firing, the helper moves back to the inactive
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CallbackHelper
{
    protected static LinkedList<CallbackHelper> _active;
    protected static LinkedList<CallbackHelper> _inactive;
    protected LinkedListNode<CallbackHelper> _node;
    protected int _count;
    protected int _needed;
    protected System.Action _callback;

    public static CallbackHelper Get(System.Action cb, int c)
    {
        if (_active == null)
        {
            _active = new LinkedList<CallbackHelper>();
            _inactive = new LinkedList<CallbackHelper>();
        }

        CallbackHelper helper;
        if (_inactive.First == null)
        {
            helper = new CallbackHelper();
        }
        else
        {
            helper = _inactive.First.Value;
            _inactive.Remove(helper._node);
        }

        helper._count = 0;
        helper._needed = c;
        helper._callback = cb;
        
        _active.AddLast(helper._node);

        return helper;
    }

    internal CallbackHelper()
    {
        _node = new LinkedListNode<CallbackHelper>(this);
    }

    public void Callback()
    {
        ++_count;
        // With c of 3 the callback runs on the third call; c of 0 or 1 fires on the first call.
        if (_count < _needed)
        {
            return;
        }

        if (_callback != null)
        {
            _callback.Invoke();
        }

        // Once moved back, Get may hand this helper to another caller, so the old holder should
        // stop using it.
        _active.Remove(_node);
        _inactive.AddLast(_node);
    }
}
