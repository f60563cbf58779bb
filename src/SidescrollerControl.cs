/*
 * Drives a networked 2D character from local input: only the owning peer keeps the script enabled,
 * horizontal input sets velocity directly, and a jump applies upward force once per press while a
 * small circle at groundCheck overlaps the ground layers.
 */
using UnityEngine;

public class SidescrollerControl : MonoBehaviour {
  
  private bool grounded;
  public Transform groundCheck;
  public LayerMask whatIsGround;
  
  public float speed = 10f;
  public float jumpSpeed = 700f;

  private bool facingRight = true;
  private bool jumpTriggered = true;
  private float groundRadius = 0.2f;

	// Use this for initialization
	void Start () {
	}

  void Awake() {
    if( !networkView.isMine ) {
      this.enabled = false;
    }
  }

	// Update is called once per frame
	void Update () {
    grounded = Physics2D.OverlapCircle( groundCheck.position, groundRadius, whatIsGround );

    float move = Input.GetAxis("Horizontal");
    rigidbody2D.velocity = new Vector2( move * speed, rigidbody2D.velocity.y );

    if( move > 0 ) {
      facingRight = true;
    }
    if( move < 0 ) {
      facingRight = false;
    }

    // jumpTriggered resets only when Jump drops to zero or below, so holding the button does not
    // jump again on landing.
    if( Input.GetAxis("Jump") > 0 && grounded && jumpTriggered ) {
      rigidbody2D.AddForce( new Vector2(0, jumpSpeed) );
      jumpTriggered = false;
    }
    if( Input.GetAxis("Jump") <= 0 ) {
      jumpTriggered = true;
    }
	}
}
