/*
 * Advances the attached particle system by unscaled frame time, so it keeps animating when time
 * scale is zero, and switches its emission on or off.
 */
using UnityEngine;

public class FoxfireParticle : MonoBehaviour
{
    private ParticleSystem _ps;
    private void Awake()
    {
        _ps = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        _ps.Simulate(Time.unscaledDeltaTime, false, true);
    }

    void Update()
    {
        _ps.Simulate(Time.unscaledDeltaTime, false, false);
    }

    public void ToggleParticle(bool emit)
    {
        _ps.enableEmission = emit;
    }
}
