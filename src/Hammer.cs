using UnityEngine;

public class Hammer : MonoBehaviour
{
	public float damage = 1;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// A hit needs three things: a Player-tagged collider, the root object in the shared Attack
	/// state, and horizontally aligned ground colliders.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			// my root object
			GameObject playerObj = transform.root.gameObject;
			// my opponent's root object
			GameObject opponentObj = collider.transform.root.gameObject;

            StateMachineComponent fsm = playerObj.GetComponent<StateMachineComponent>();
            // Compared by reference against the single shared Attack.
            if(!fsm.InState(Attack.instance)) return;

			OObjectController controller = playerObj.GetComponent<OObjectController>();
			OObjectController opponentController = opponentObj.GetComponent<OObjectController>();
			if(controller.IsAlignedWith(opponentController))
			{
				// The attacker's facing sets the direction of the flinch.
				opponentObj.GetComponent<Health>().ApplyDamage(damage, controller.GetFlipX());
			}
		}
	}
}
