/*
 * Keeps a set of unique string tags for an owner object, which it stores but never reads. Adding a
 * tag that is already there, or removing one that is absent, does nothing.
 */
using System.Collections.Generic;

using UnityEngine;

public class TagManager
{
    private object _parent;
    private List<string> _tags = new List<string>();

    public TagManager(object parent_)
    {
        _parent = parent_;
    }

    public object parent
    {
        get
        {
            return _parent;
        }
    }

    public void Add(string tag)
    {
        if(_tags.Contains(tag))
        {
            return;
        }
        _tags.Add(tag);
    }

    public void Remove(string tag)
    {
        if (!_tags.Contains(tag))
        {
            return;
        }
        _tags.Remove(tag);
    }

    public bool Has(string tag)
    {
        return _tags.Contains(tag);
    }

    public bool HasNot(string tag)
    {
        return !Has(tag);
    }
}
