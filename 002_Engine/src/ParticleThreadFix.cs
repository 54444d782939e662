/*
 * Restarts child particle systems after a delay. Init gathers them, clears them, disables emission
 * and play-on-awake, then schedules Restart 0.034 seconds later to re-enable and play them.
 */
using UnityEngine;

public class ParticleThreadFix : MonoBehaviour
{
    private ParticleSystem[] _ps;

    private void Awake()
    {
    }

    public void Init()
    {
        _ps = GetComponentsInChildren<ParticleSystem>();

        foreach (var particleSystem in _ps)
        {
            particleSystem.Clear(true);
            particleSystem.enableEmission = false;
            particleSystem.playOnAwake = false;
        }

        Invoke("Restart", 0.034f);
    }

    private void Restart()
    {
        foreach (var particleSystem in _ps)
        {
            particleSystem.enableEmission = true;
            particleSystem.Clear();
            particleSystem.Play();
        }
    }
}
