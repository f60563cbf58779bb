/*
 * Keeps an object bobbing by queuing an eased move up and an eased move down of equal and opposite
 * size on its ActionComponent, then queuing them again whenever the queue empties.
 */
using UnityEngine;

// simple script that makes the object float up and down

public class IslandFloat : MonoBehaviour {
	void Start () {
		AddAction();
	}

	void Update () {
		ActionComponent ac = GetComponent<ActionComponent>();
		if (ac.Empty())
			AddAction();
	}

  private void AddAction() {
    ActionComponent ac = GetComponent<ActionComponent>();
    
    Vector3 upVector = new Vector3(0f,4,0f);
    Vector3 downVector = new Vector3(0f, -4, 0f);

    ac.PushBack( new EaseExponentialInOut( new MoveBy(15.0f, upVector), 2.0f).Block(), 0 );
    ac.PushBack( new EaseExponentialInOut( new MoveBy(15.0f, downVector), 2.0f).Block(), 0 );

  }
}
