using UnityEngine;
using System.Collections.Generic;

public enum ISerializerNodeType
{
    UNKNOWN,
    ROOT,
    OBJECT,
    VALUE,
    COUNT
};

public class ISerializerNode
{
    public ISerializerNode ParentNode;
    public Dictionary<string, object> Values;
    public Dictionary<string, ISerializerNode> Children;
    public ISerializerNodeType NodeType;
    public string Name;

    public ISerializerNode()
    {
        ParentNode = null;
        Values = new Dictionary<string, object>();
        Children = new Dictionary<string, ISerializerNode>();
        NodeType = ISerializerNodeType.UNKNOWN;
        Name = string.Empty;
    }
}

/*
 * Interface for generic serialization of data. 
 */
public class ISerializer
{
    private ISerializerNode RootNode;
    private ISerializerNode CurrNode;

    public ISerializer()
    {
        RootNode = new ISerializerNode();
        RootNode.NodeType = ISerializerNodeType.ROOT;

        CurrNode = RootNode;
    }

    public ISerializerNode GetRootNode()
    {
        return RootNode;
    }

    // adds a new object to serialize, and moves the internal ptr to 
    // the new object
    public virtual void StartObject(string name)
    {
        ISerializerNode newObject = new ISerializerNode();
        newObject.ParentNode = CurrNode;
        newObject.NodeType = ISerializerNodeType.OBJECT;
        newObject.Name = name;

        // Dictionary.Add throws on a duplicate key, so two sibling objects cannot share a name.
        CurrNode.Children.Add(name, newObject);
        CurrNode = newObject;
    }

    // moves the internal ptr back to the parent node
    public virtual void EndObject()
    {
        // Calling this at the root leaves the current node null, and every later call then fails.
        CurrNode = CurrNode.ParentNode;
    }

    // adds a name value pair to the current node
    public virtual void AddValue<T>( string name, T value ) {
        // A value name may appear only once per node. Values are stored as object, so value types
        // are boxed.
        CurrNode.Values.Add( name, value );
    }
}
