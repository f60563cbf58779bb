using UnityEngine;

public class AIDataComponent : MonoBehaviour
{
    public Vector3 wanderPos;
    public float speed = 8.0f;

    public GameObject target
    {
        get {
            return _target;
        }
        set {
            _target  = value;
        }
    }

    /// <summary>
    /// Unity's overloaded == makes a destroyed target compare equal to null, so this turns false
    /// once the target object is gone.
    /// </summary>
    public bool HasTarget()
    {
        return _target != null;
    }

	// Use this for initialization
	void Start () {
        _target = null;
	}
	
	// Update is called once per frame
	void Update () {
	}

    private GameObject _target;
}
