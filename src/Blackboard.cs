/*
 * Pairs each registered player with at most one AI requester. Players register into a fixed
 * four-slot table indexed by their joystick value. RequestTarget walks the slots in index order,
 * claims the first player with no requester and writes that player into the requester's
 * AIDataComponent.
 */
using UnityEngine;

public class Blackboard : MonoBehaviour
{
    public Blackboard()
    {
        _targets = new Pair<GameObject, GameObject>[4];
    }

    public void RegisterPlayer(GameObject player, Joystick joystick)
    {
        // The joystick value must be 0 to 3 to fit the array. Registering the same slot again
        // replaces the pair and clears its requester.
        _targets[(int)joystick] = new Pair<GameObject, GameObject>(player, null);
    }

    public bool RequestTarget(GameObject requester)
    {
        for(int i = 0; i < _targets.Length; ++i) {
            if(_targets[i] == null) continue;
            // Slots left null by unregistered joysticks are skipped above, so only registered
            // players can be claimed.
            if(_targets[i].second == null) {
                _targets[i].second = requester;
                requester.GetComponent<AIDataComponent>().target = _targets[i].first;
                return true;
            }
        }
        return false;
    }

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    private Pair<GameObject, GameObject>[] _targets;
}
