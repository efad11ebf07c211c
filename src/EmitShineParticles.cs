/*
 * A singleton that calls Emit on its assigned particle emitter.
 */
using UnityEngine;

public class EmitShineParticles : Singleton<EmitShineParticles>
{
    public ParticleEmitter shineParticles;

    public void EmitTheParticles()
    {
        shineParticles.Emit();
    }
}
