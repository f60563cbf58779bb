using UnityEngine;

/// <summary>
/// Lets a plain object act like a component by forwarding GameObject accessors to an object given
/// through SetObject. Every member dereferences that object, so SetObject must be called before any
/// other member is used.
/// </summary>
public class ObjectInjector {
	public virtual void SetObject(GameObject gameObject)
    {
        obj = gameObject;
    }

    public T GetComponent<T>() where T : Component
    {
        return obj.GetComponent<T>();
    }

    public Component GetComponent(string classname)
    {
        // The string overloads look up the component type by its class name through Unity's
        // name-based API.
        return obj.GetComponent(classname);
    }

    public T AddComponent<T>() where T : Component
    {
        return obj.AddComponent<T>();
    }

    public Component AddComponent(string classname)
    {
        return obj.AddComponent(classname);
    }

    public GameObject gameObject
    {
        get {
            return obj;
        }
    }

    public string name
    {
        get {
            return obj.name;
        }
        set {
            obj.name = value;
        }
    }
    public Transform transform
    {
        get {
            return obj.transform;
        }
    }
    /// <summary>
    /// These forward the GameObject's built-in shortcut properties for attached physics and
    /// collider components.
    /// </summary>
    public Rigidbody2D rigidbody2D
    {
        get {
            return obj.rigidbody2D;
        }
    }
    public Rigidbody rigidbody
    {
        get {
            return obj.rigidbody;
        }
    }
    public Collider2D collider2D
    {
        get {
            return obj.collider2D;
        }
    }
    public Collider collider
    {
        get {
            return obj.collider;
        }
    }

    private GameObject obj;
}
