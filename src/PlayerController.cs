/*
 * Turns one joystick's input into movement, jumps and pillow attacks for a player. Awake registers
 * the player with the scene's Blackboard under its joystick slot so enemies can claim it, and
 * Start caches components and swing poses. Each frame, attacks are handled before jump and
 * movement. Attacks are queued as timed steps on lane 0 of the ActionComponent, with CallMethod
 * steps turning on and off the attacking flag that Pillow checks for hits.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public GameObject pillow;

	public float jumpVel;
	public float moveVel;

    public Joystick joystick;
    public PlayerInput input;

    OObjectController _controller;
    ActionComponent _action;

    bool _attacking;
    float _spinTimer;

    Vector3 _swing1Pos;
    Vector3 _negSpinPos;
    Vector3 _pillowStartPos;
    Vector3 _heavySwing1Pos1;
    Vector3 _heavySwing1Pos2;

    void Awake()
    {
        // Requires a scene object named AIBlackboard carrying a Blackboard component.
        GameObject bbObj = GameObject.Find("AIBlackboard");
        Blackboard blackboard = bbObj.GetComponent<Blackboard>();
        blackboard.RegisterPlayer(gameObject, joystick);
    }

	// Use this for initialization
	void Start()
	{
        _controller = GetComponent<OObjectController>();
        _action = GetComponent<ActionComponent>();

        // initialize attack anim positions
        _swing1Pos = new Vector3(1.3f, 1, 0);
        _negSpinPos = new Vector3(-1.3f, 1, 0);

        // The pillow's local position at Start is the rest pose that each light and heavy swing
        // springs back to.
        _pillowStartPos = pillow.transform.localPosition;

        _heavySwing1Pos1 = new Vector3(0.2f, 2, 0);
        _heavySwing1Pos2 = new Vector3(1.3f, 0, 0);

        _spinTimer = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
        HandleInput();
	}


    void HandleInput()
    {

        HandleAttacks();

        // Jumps are accepted only at or within 0.01 of the ground, so a second jump cannot start
        // mid-air.
        if(InputManager.GetKeyDown(joystick, input.jump) && _controller.height <= 0.01f) {
            _controller.Jump(jumpVel);
        }

        Vector2 movement = InputManager.GetAxis2D(joystick, input.movement, moveVel);

        //flip character according to movement
        if(movement.x < -0.5f) {
            _controller.SetFlipX(true);
        } else if(movement.x > 0.5f) {
            _controller.SetFlipX(false);
        }

        _controller.velocity = movement;
    }

    void SetAttacking(bool attack)
    {
        _attacking = attack;
    }

    public bool GetAttacking()
    {
        return _attacking;
    }

    void HandleAttacks()
    {
        // While a swing's flag is on, the whole method is skipped, including the hold-to-spin
        // timer.
        if(_attacking) return;

        if(InputManager.GetKeyDown(joystick, input.light_attack)) {

            // Light attack: the flag turns on, the pillow reaches (1.3, 1, 0) in 0.1 s and holds
            // 0.1 s, the flag turns off, then it springs back in 0.2 s, so hits count only during
            // the swing and hold.
            _action.PushBack(new CallMethod<bool>(SetAttacking, true), 0);
            _action.PushBack(new MoveToLocal(pillow.transform, 0.1f, _swing1Pos).Block(), 0);
            _action.PushBack(new Wait(0.1f), 0);
            _action.PushBack(new CallMethod<bool>(SetAttacking, false), 0);
            _action.PushBack(new EaseElasticOut(
                                new MoveToLocal(pillow.transform, 0.2f, _pillowStartPos), 0.9f).Block(), 0);

        } else if(InputManager.GetKeyDown(joystick, input.heavy_attack)) {

            // Heavy attack winds up to (0.2, 2, 0) over 0.3 s before striking to (1.3, 0, 0) in
            // 0.1 s, giving a longer hit window than the light swing.
            _action.PushBack(new CallMethod<bool>(SetAttacking, true), 0);
            _action.PushBack(new MoveToLocal(pillow.transform, 0.3f, _heavySwing1Pos1).Block(), 0);
            _action.PushBack(new MoveToLocal(pillow.transform, 0.1f, _heavySwing1Pos2).Block(), 0);
            _action.PushBack(new Wait(0.1f), 0);
            _action.PushBack(new CallMethod<bool>(SetAttacking, false), 0);
            _action.PushBack(new EaseElasticOut(
                                new MoveToLocal(pillow.transform, 0.2f, _pillowStartPos), 0.9f).Block(), 0);

        }

        if(InputManager.GetKeyHeld(joystick, input.light_attack)) {
            _spinTimer += Time.deltaTime;
            // After the button has been held for 0.3 s, a spin is queued each time the action
            // queue empties, so holding keeps spinning. The timer is not reset while the button
            // stays held.
            if(_spinTimer >= 0.3f) {
                if(_action.Empty()) {
                    _action.PushBack(new CallMethod<bool>(SetAttacking, true), 0);
                    _action.PushBack(new MoveToLocal(pillow.transform, 0.1f, _swing1Pos).Block(), 0);
                    _action.PushBack(new MoveToLocal(pillow.transform, 0.1f, _negSpinPos).Block(), 0);
                    _action.PushBack(new CallMethod<bool>(SetAttacking, false), 0);
                }
            }
        } else {
            // Releasing the button restarts the 0.3 s hold count.
            _spinTimer = 0;
        }
    }

}
