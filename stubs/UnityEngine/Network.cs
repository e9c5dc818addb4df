namespace UnityEngine
{
	public class NetworkView : Behaviour { }
}
