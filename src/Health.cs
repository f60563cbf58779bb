/*
 * Tracks a character's hit points, plays a flinch on each hit that finds the flinch lane idle, and
 * destroys the GameObject once health reaches zero or below.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
	public float maxHealth;

	public float _curHealth;

    // Use this for initialization
    void Start()
    {
		// Health is filled to maxHealth when the object starts, so damage dealt before Start is
		// overwritten.
		_curHealth = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
    }

	public float currentHealth
	{
		get {
			return _curHealth;
		}
		set {
			_curHealth = value;
		}
	}

	public void ApplyDamage(float amount, bool attackerFlipX)
	{
        ActionComponent action = GetComponent<ActionComponent>();
        // The flinch is queued only while lane 1 is empty, so rapid hits never stack wobbles, but
        // every hit still subtracts damage.
        if(action.LaneEmpty(1)) {
            float dir = 1.0f;
            // The tilt direction follows the attacker's facing; the two opposite rotations of 7
            // cancel, returning the body to its start angle.
            if(attackerFlipX) dir *= -1;
		    // block flinch
            action.PushBack(new EaseElasticOut(new RotateBy(transform, 0.2f, -7 * dir), 0.9f).Block(), 1);
            action.PushBack(new EaseElasticOut(new RotateBy(transform, 0.2f, 7 * dir), 0.9f).Block(), 1);
        }
	    _curHealth -= amount;
		if(_curHealth <= 0)
		{
			Kill();
		}
	}

	public void Kill()
	{
		Destroy(gameObject);
	}
}
