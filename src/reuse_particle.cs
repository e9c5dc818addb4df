/*
 * Stops and clears its particle system on start, so it begins idle.
 */
using UnityEngine;

public class reuse_particle : MonoBehaviour {
    private ParticleSystem particle;
	
    private void Start() {
        particle = base.particleSystem;
        particle.Stop();
        particle.Clear();
    }
}
