// Stand-in for Standard Assets' FPSInputController as this project uses it; not the real script.
// The project's scripts set directionVector (JoystickEvent from the MoveJoystick: stick x and y as
// x and z, beyond 1 when pushed far, which player_controller reads as running); each Update hands
// it, turned by this transform and cut to length 1, to the CharacterMotor.
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
	public Vector3 directionVector;

	void Update()
	{
		GetComponent<CharacterMotor>().inputMoveDirection = transform.rotation * Vector3.ClampMagnitude(directionVector, 1);
	}
}
