/*
 * Sends three particles from the same point, one from each of the first three configured particle
 * systems, so they fly apart from one spot. Each has its own fixed direction and speed. Each
 * particle is built by hand: size, color and lifetime come from its own system's start settings,
 * and remaining lifetime equals start lifetime, so it begins with its full life.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses many emmiters because of a bug: they don't fly if limit of 1 emmited is reached
/// </summary>
public class ParticlesController : MonoBehaviour
{
    #region Inspector Variables

    [SerializeField]
    private List<GameObject> EmitterObjects;

    [SerializeField]
    private List<ParticleSystem> Emitters;

    [SerializeField]
    ParticleSystem DamageEffect;

    #endregion

    #region Public Methods

    /// <summary>
    /// Emitters needs at least three entries. Emitters[2] is read while the options are built, so
    /// with fewer entries the call throws before any particle is emitted.
    /// </summary>
    public void Emmit(Vector3 position)
    {
        // The particle goes up-left. (up + left) / 2 has length about 0.707, so a random factor of
        // 90 to 120 gives a speed of roughly 64 to 85.
        var emmitOptions0 = new ParticleSystem.Particle()
        {
            position = position,
            size = Emitters[0].startSize,
            color = Emitters[0].startColor,
            startLifetime = Emitters[0].startLifetime,
            remainingLifetime = Emitters[0].startLifetime,
            velocity = (Vector3.up + Vector3.left) / 2f * UnityEngine.Random.Range(90f, 120f),
        };

        // The particle goes up-right at a fixed speed of about 0.707 × 70 ≈ 49.5.
        var emmitOptions1 = new ParticleSystem.Particle()
        {
            position = position,
            size = Emitters[1].startSize,
            color = Emitters[1].startColor,
            startLifetime = Emitters[1].startLifetime,
            remainingLifetime = Emitters[1].startLifetime,
            velocity = (Vector3.up + Vector3.right) / 2f * 70f
        };

        // The particle goes down-right at about 0.707 × 60 ≈ 42.4.
        var emmitOptions2 = new ParticleSystem.Particle()
        {
            position = position,
            size = Emitters[2].startSize,
            color = Emitters[2].startColor,
            startLifetime = Emitters[2].startLifetime,
            remainingLifetime = Emitters[2].startLifetime,
            velocity = (Vector3.down + Vector3.right) / 2f * 60f
        };

        Emitters[0].Emit(emmitOptions0);
        Emitters[1].Emit(emmitOptions1);
        Emitters[2].Emit(emmitOptions2);
    }

    #endregion
}
