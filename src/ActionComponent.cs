using UnityEngine;
using System.Collections.Generic;

// Runs actions in numbered lanes: a lane's actions in order, a blocking one holds back those after it.
public class ActionComponent : MonoBehaviour
{
	public void PushBack(IAction action, int lane)
	{
		if(!_lanes.ContainsKey(lane)) _lanes[lane] = new List<IAction>();
		action.SetObject(gameObject);
		_lanes[lane].Add(action);
	}

	public bool LaneEmpty(int lane)
	{
		return !_lanes.ContainsKey(lane) || _lanes[lane].Count == 0;
	}

	public bool Empty()
	{
		foreach(int lane in _lanes.Keys) {
			if(!LaneEmpty(lane)) return false;
		}
		return true;
	}

	// Update is called once per frame
	void Update()
	{
		foreach(List<IAction> lane in _lanes.Values) {
			foreach(IAction action in lane.ToArray()) {
				if(action.Update(Time.deltaTime)) lane.Remove(action);
				else if(action.blocking) break;
			}
		}
	}

	Dictionary<int, List<IAction>> _lanes = new Dictionary<int, List<IAction>>();
}
