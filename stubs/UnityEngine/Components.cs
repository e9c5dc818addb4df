namespace UnityEngine
{
	public class Renderer : Component { }
	public class AudioSource : Behaviour { }
	public class Animation : Behaviour { }
	public class ParticleSystem : Component { }
	public class ParticleEmitter : Component { }
}
