// Stand-in for the third-party 2D platformer motor (PlatformerMotor2D) with this game's additions: a small working motor on a flat ground.
using Spine.Unity;
using UnityEngine;

// Moves its object in FixedUpdate from normalizedXMovement and Jump(), under gravity, onto a flat ground at height groundY.
// No colliders: the ground is the only thing the body meets.
public class PlatformerMotor2D : MonoBehaviour
{
    public enum MotorState { OnGround, Walking, Jumping, Falling }

    // Input: -1 (full left) .. 1 (full right).
    [Range(-1f, 1f)] public float normalizedXMovement;
    public float groundSpeed = 8f;        // units/s at |normalizedXMovement| = 1 on the ground
    public float airSpeed = 8f;           // the same while steering in the air
    public float jumpHeight = 1.5f;       // apex of a jump, in units
    public float gravityMultiplier = 4f;  // gravity = Physics2D.gravity.y * this (about -39 units/s^2)
    public float fallSpeed = 16f;         // fastest fall; 0 holds the body where it is
    public int numOfAirJumps = 1;         // jumps allowed before landing again
    public float groundY = 0f;            // the stand-in's ground: the height the body's position lands on

    public Vector2 _velocity;
    // Game additions. landedBool: a landing is awaited (set by a jump, or by the scripts after a vector jump or teleport);
    // the landing plays "Jump landing" and clears it. landingfixed: the flight keeps its launch velocity (no air
    // steering) until the next landing.
    public bool landedBool;
    public bool landingfixed;
    public SkeletonAnimation visualChildAnimation;

    bool grounded;
    bool platforms = true;
    int airJumpsUsed;
    int facing = 1;

    public MotorState motorState
    {
        get
        {
            if (grounded) return Mathf.Abs(_velocity.x) > 0.01f ? MotorState.Walking : MotorState.OnGround;
            return _velocity.y > 0f ? MotorState.Jumping : MotorState.Falling;
        }
    }

    float Gravity { get { return Mathf.Abs(Physics2D.gravity.y) * gravityMultiplier; } }
    float JumpSpeed { get { return Mathf.Sqrt(2f * Gravity * jumpHeight); } }

    void Awake()
    {
        grounded = platforms && transform.position.y <= groundY + 0.001f;
    }

    public bool IsInAir() { return !grounded; }

    // On the ground: leaves it at the jump speed. In the air: uses one of numOfAirJumps ("Double Jump").
    public void Jump()
    {
        if (grounded)
        {
            grounded = false;
            _velocity.y = JumpSpeed;
            landedBool = true;
        }
        else if (airJumpsUsed < numOfAirJumps)
        {
            airJumpsUsed++;
            _velocity.y = JumpSpeed;
            landedBool = true;
            if (visualChildAnimation != null) visualChildAnimation.state.SetAnimation(0, "Double Jump", false);
        }
    }

    // Starts a fall from rest where the body is (after a teleport).
    public void FallingFunction()
    {
        grounded = false;
        _velocity = Vector2.zero;
    }

    // Goes on as a fall, keeping the velocity a vector jump gave (DragShot sets _velocity directly).
    public void FallingFunctionAfterVectorJump()
    {
        grounded = false;
    }

    // The motor's collision mask set to "Nothing" (the ground is ignored) and back to the platforms.
    public void Nothing() { platforms = false; }
    public void PlatformMask() { platforms = true; }

    public void SetFacingManual(int direction) { if (direction != 0) facing = direction > 0 ? 1 : -1; }

    void FixedUpdate()
    {
        float dt = Time.deltaTime;
        float input = Mathf.Clamp(normalizedXMovement, -1f, 1f);
        bool steering = Mathf.Abs(input) > 0.01f;
        if (steering) facing = input > 0 ? 1 : -1;

        if (grounded && (_velocity.y > 0f || !platforms)) grounded = false; // launched (e.g. _velocity set by a vector jump)
        if (grounded) _velocity.x = input * groundSpeed;
        else if (steering && !landingfixed) _velocity.x = input * airSpeed; // else the body keeps its momentum
        if (!grounded) _velocity.y = Mathf.Max(_velocity.y - Gravity * dt, -fallSpeed);

        Vector3 p = transform.position;
        p.x += _velocity.x * dt;
        p.y += _velocity.y * dt;
        if (grounded)
        {
            if (p.y > groundY + 0.001f) grounded = false; // moved up by a script: falls from there
            else { p.y = groundY; _velocity.y = 0f; }
        }
        else if (platforms && _velocity.y <= 0f && p.y <= groundY)
        {
            p.y = groundY;
            Land();
        }
        transform.position = p;
    }

    void Land()
    {
        grounded = true;
        _velocity.y = 0f;
        _velocity.x = Mathf.Clamp(normalizedXMovement, -1f, 1f) * groundSpeed;
        airJumpsUsed = 0;
        landingfixed = false;
        if (landedBool)
        {
            landedBool = false;
            if (visualChildAnimation != null) visualChildAnimation.state.SetAnimation(0, "Jump landing", false);
        }
    }
}
