// Stand-in for Standard Assets' CharacterMotor, with this project's extra members (stopJump,
// playSound, jumping.power_enough); not the real script. Each Update moves the CharacterController
// on the same object: inputMoveDirection at the movement speeds, gravity, and a jump when inputJump
// is set.
using System;
using UnityEngine;

[Serializable]
public class CharacterMotorMovement
{
	public float maxForwardSpeed = 10, maxSidewaysSpeed = 10, maxBackwardsSpeed = 10;
	public float gravity = 10, maxFallSpeed = 20;
}

[Serializable]
public class CharacterMotorJumping
{
	public bool enabled = true;
	/// <summary>Height of a tapped jump; while the jump is held gravity is held off for the time
	/// the launch speed needs to climb extraHeight more.</summary>
	public float baseHeight = 1, extraHeight = 4.1f;
	/// <summary>Project member: false while stamina is spent (player_health); no jump starts then.</summary>
	public bool power_enough = true;
	[NonSerialized] public bool jumping, holdingJumpButton;
	[NonSerialized] public float lastStartTime;
}

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public bool canControl = true;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	/// <summary>Set by FPSInputController: wanted direction in world space, length up to 1.</summary>
	[NonSerialized] public Vector3 inputMoveDirection;
	/// <summary>A jump request, taken (and cleared) by the next Update.</summary>
	[NonSerialized] public bool inputJump;
	[NonSerialized] public bool grounded;
	/// <summary>Project member: JoystickEvent clears it when a jump starts and sets it again 0.1 s
	/// later; a jump is only asked for while it is true.</summary>
	public bool stopJump = true;
	/// <summary>Project member: set on landing; player_anim plays the landing sound and clears it.</summary>
	[NonSerialized] public bool playSound;

	float verticalSpeed;

	public float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
	}

	void Update()
	{
		var controller = GetComponent<CharacterController>();
		float dt = Time.deltaTime;
		Vector3 velocity = canControl ? DesiredVelocity() : Vector3.zero;

		if (grounded && verticalSpeed < 0) verticalSpeed = 0;
		verticalSpeed -= movement.gravity * dt;
		if (jumping.jumping && jumping.holdingJumpButton && Time.time < jumping.lastStartTime + jumping.extraHeight / CalculateJumpVerticalSpeed(jumping.baseHeight))
			verticalSpeed += movement.gravity * dt;
		verticalSpeed = Mathf.Max(verticalSpeed, -movement.maxFallSpeed);
		if (inputJump && grounded && canControl && jumping.enabled && jumping.power_enough)
		{
			verticalSpeed = CalculateJumpVerticalSpeed(jumping.baseHeight);
			jumping.jumping = true;
			jumping.holdingJumpButton = true;
			jumping.lastStartTime = Time.time;
		}
		inputJump = false;

		CollisionFlags flags = controller.Move((velocity + Vector3.up * verticalSpeed) * dt);
		bool wasGrounded = grounded;
		grounded = (flags & CollisionFlags.Below) != 0;
		if ((flags & CollisionFlags.Above) != 0 && verticalSpeed > 0) verticalSpeed = 0;
		if (grounded && !wasGrounded)
		{
			jumping.jumping = false;
			jumping.holdingJumpButton = false;
			playSound = true;
		}
	}

	/// <summary>Speed on an ellipse: forward (or backwards) speed along z, sideways speed along x,
	/// scaled by the input's length.</summary>
	Vector3 DesiredVelocity()
	{
		Vector3 local = transform.InverseTransformDirection(inputMoveDirection);
		local.y = 0;
		float amount = Mathf.Min(1, local.magnitude);
		if (amount < 1e-4f) return Vector3.zero;
		local = local.normalized;
		float along = Mathf.Max(1e-4f, local.z > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed);
		float side = Mathf.Max(1e-4f, movement.maxSidewaysSpeed);
		float speed = 1 / Mathf.Sqrt(local.x * local.x / (side * side) + local.z * local.z / (along * along));
		Vector3 world = transform.TransformDirection(local);
		world.y = 0;
		return world.normalized * speed * amount;
	}
}
