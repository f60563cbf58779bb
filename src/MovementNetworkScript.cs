using UnityEngine;

public class MovementNetworkScript : MonoBehaviour {
  private float posDelta = 0.01f;
  private Vector3 lastPosition;
  private Transform objTransform;

	// Default start function of Unity
	void Start () {

    // if this object is owned by the local
    // system, send a buffered RPC over to all the systems
    if( networkView.isMine ) {

      // send the network RPC call
      objTransform = transform;
      // objTransform is assigned only here. Non-owners disable the script, so Update runs only on
      // the owner.
      networkView.RPC("UpdateMovement", RPCMode.AllBuffered, new object[] {objTransform.position, objTransform.rotation});
    }
    // do not let players fiddle with object that are not theirs
    else {

      // destroy rigid body
      Destroy(GetComponent("Rigidbody2D"));

      // and then disable this script
      this.enabled = false;
    }
	}
	
	// Default update function of Unity
	void Update () {

    // check the delta on the position
    if( Vector3.Distance(objTransform.position, lastPosition) >= posDelta ) {
      // Sends only after a move of at least posDelta (0.01 units). lastPosition starts at the
      // origin, so the first check compares against zero.
      lastPosition = objTransform.position;
      networkView.RPC("UpdateMovement", RPCMode.AllBuffered, new object[] {objTransform.position, objTransform.rotation});
    }
	}

  /// <summary>
  /// Keeps sending while in contact, even below the movement threshold.
  /// </summary>
  void OnCollisionStay() {
    lastPosition = objTransform.position;
    networkView.RPC("UpdateMovement", RPCMode.AllBuffered, new object[] {objTransform.position, objTransform.rotation});
  }

  // RPC call of the UpdateMovement function
  [RPC]
  void UpdateMovement(Vector3 newPos, Quaternion newRot) {
    transform.position = newPos;
    transform.rotation = newRot;
  }

}
