using UnityEngine;

public class SpawnScript : MonoBehaviour {
  public GameObject player;
  private bool justConnectedToServer = false;
  private int playerGroup = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

  void OnConnectedToServer() {
    // The joining client and the host each spawn their own player at this spawner's pose, in group
    // 0.
    Network.Instantiate( player, transform.position, transform.rotation, playerGroup );
  }

  void OnServerInitialized() {
    Network.Instantiate( player, transform.position, transform.rotation, playerGroup );
  }
}
