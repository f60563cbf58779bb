/*
 * Moves a character across the ground plane and fakes jump height by offsetting only its sprite
 * object. Each frame the jump is advanced first, placing the sprite at the root position plus the
 * current height. The root then moves by velocity times frame time, and its z is set from y for
 * depth sorting. Other components steer it through SetVelocity or the velocity property, SetFlipX
 * and Jump, and hit checks use IsAlignedWith on the ground colliders.
 */
using UnityEngine;

public class OObjectController : MonoBehaviour
{
	public GameObject sprite;
	public GameObject groundCollider;

    public float gravity = 9.8f;

    public Vector2 velocity
    {
        get {
            return _velocity;
        }
        set {
            _velocity = value;
        }
    }

    public float height 
    {
        get {
            return _yPos;
        }
        set {
            _yPos = value;
        }
    }

	// Use this for initialization
	void Start()
	{
		_flipX = false;
	}
	
	// Update is called once per frame
    void Update()
    {
		UpdateJump();
        Vector3 nextPos = new Vector3(transform.position.x + _velocity.x * Time.deltaTime,
                              transform.position.y + _velocity.y * Time.deltaTime, 0);

		// z-sort it
		nextPos.z = nextPos.y;

        transform.position = nextPos;
    }

	void OnDrawGizmos()
	{
		BoxCollider2D[] boxColliders = GetComponentsInChildren<BoxCollider2D>();
		foreach(BoxCollider2D box in boxColliders)
		{
			DebugDraw.DrawBoxCollider2D(box, Color.red);
		}
	}

	public void SetVelocity(float x, float y)
	{
		_velocity.x = x;
		_velocity.y = y;
	}

	public void Jump(float jumpVel)
	{
		_yVel = jumpVel;
		_jumping = true;
	}

	public bool Jumping()
	{
		return _jumping;
	}
	
	public void SetFlipX(bool flip)
	{
		// new orientation commited
		if(_flipX != flip)
		{
			Vector3 ls = sprite.transform.localScale;
			// Negating the sprite's x scale mirrors it; doing this only when the flag changes
			// keeps repeated calls with the same value from flipping it back.
			ls.x *= -1;
			sprite.transform.localScale = ls;
		}

		_flipX = flip;
	}

	public bool GetFlipX()
	{
		return _flipX;
	}

	public BoxCollider2D GetGroundCollider()
	{
		return groundCollider.GetComponent<BoxCollider2D>();
	}

	public bool IsAlignedWith(OObjectController other)
	{
		AABB me = new AABB(groundCollider.GetComponent<BoxCollider2D>());
		AABB  themAABB = new AABB(other.groundCollider.GetComponent<BoxCollider2D>());

		return me.HorizontallyAligned(themAABB);
	}

    private void UpdateJump()
    {
        // Gravity runs only while the sprite is above ground or still rising. Example: a jump
        // velocity of 5, gravity 9.8 and a 0.1 s frame give a velocity of 4.02 and a height of
        // 0.402.
        if(_yPos > 0 || _yVel > 0) {
            // apply gravity
            _yVel -= gravity * Time.deltaTime;
            _yPos += _yVel * Time.deltaTime;
            // clamp
            if(_yPos < 0) {
                // Landing clamps height and velocity to zero and clears the jumping flag, which
                // stops gravity until the next Jump.
                _yPos = 0;
                _yVel = 0;
                _jumping = false;
            }
        }

        Vector3 pos = transform.position;
        pos.y += _yPos;
        sprite.transform.position = pos;
    }

	Vector2 _velocity;
    float _yPos;
    float _yVel;
	bool _jumping;
	bool _flipX;
}
