/*
 * check_alive runs one coroutine at a time; after 0.5 seconds it stops and clears the particle
 * system, ends itself and resets isPlay so the next call can start it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class particle_stop : MonoBehaviour {
    private bool isPlay;

    public void check_alive() {
        if (!isPlay) {
            isPlay = true;
            StartCoroutine("CheckIfAlive");
        }
    }
    IEnumerator CheckIfAlive() {
        for(;;) {
            yield return new WaitForSeconds(0.5f);
            particleSystem.Stop();
            particleSystem.Clear();
            StopCoroutine("CheckIfAlive");
            isPlay = false;
        }
    }
}
