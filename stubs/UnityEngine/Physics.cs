namespace UnityEngine
{
	public class Collider : Component { }
	public class Rigidbody : Component { }
	public class Camera : Behaviour { }
}
namespace UnityEngine
{
	public static class Physics { internal static void Step(float dt) { } }
}
