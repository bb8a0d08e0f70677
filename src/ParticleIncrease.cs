/*
 * Scales one particle system with a score. Increase applies each configured ParticleIncreaseType
 * in order, using startValue, floatValue and intValue as factors, while Optimize cuts the system
 * to at most one live particle and marks it done.
 */
using UnityEngine;
using System;

public class ParticleIncrease : MonoBehaviour
{
    public ParticleSystem ownParticleSystem;
    public ParticleIncreaseType[] ownParticleIncreaseType;
    public int startValue;
    public float[] floatValue;
    public int[] intValue;
    public bool isOptimized;
    public void Optimize()
    {
        if (isOptimized == true)
        {
            return;
        }
        isOptimized = true;

        var main = ownParticleSystem.main;
        var em = ownParticleSystem.emission;

        // isOptimized does not stop Increase, so a later eMaxParticles step can raise this cap
        // again.
        main.maxParticles = 1;
        // A system whose constant rate is zero stays at zero rather than being raised to 1.
        if (em.rateOverTime.constant > 0)
        {
            em.rateOverTime = 1;
        }
    }

    public void Increase(int _score)
    {
        var main = ownParticleSystem.main;
        var em = ownParticleSystem.emission;
        // MinMaxCurve is a struct copy, so the size cases edit this local and then assign it back
        // to main.
        var startSize = main.startSize;
        for (int i = 0; i < ownParticleIncreaseType.Length; i++)
        {
            switch (ownParticleIncreaseType[i])
            {
                case ParticleIncreaseType.eNone:
                    // Returning here ends the whole loop, so no type after eNone is applied.
                    return;

                case ParticleIncreaseType.eRateOverTime:
                    // Example: startValue 4, floatValue[0] 2 and score 5 give 1 + 4 + 10 = 15 per
                    // second, capped at 200.
                    em.rateOverTime = Mathf.Clamp((1 + startValue + (_score * floatValue[0])), 0, 200);
                    break;
                case ParticleIncreaseType.eMaxParticles:
                    // intValue takes priority over floatValue when both are set; score 3 with
                    // intValue[0] 2 gives 7 particles.
                    if (intValue.Length != 0)
                    {
                        main.maxParticles = (1 + (_score * intValue[0]));
                    }
                    else if (floatValue.Length != 0)
                    {
                        main.maxParticles = (1 + Mathf.RoundToInt((_score * floatValue[0])));
                    }
                    break;
                case ParticleIncreaseType.eStartLifeTime:
                    main.startLifetime = new ParticleSystem.MinMaxCurve((1 + (_score * floatValue[0])), (1 + (_score * floatValue[1])));
                    break;
                case ParticleIncreaseType.eStartSize:
                    startSize.constant = (1 + (_score * floatValue[0]));
                    main.startSize = startSize;
                    break;
                case ParticleIncreaseType.eStartSizeMinMax:
                    startSize.constantMin = (1 + (_score * floatValue[0]));
                    startSize.constantMax = (1 + (_score * floatValue[1]));
                    main.startSize = startSize;
                    break;
                case ParticleIncreaseType.eBurstMinMax:
                    var burst = new ParticleSystem.Burst[1];
                    if (intValue.Length != 0)
                    {
                        // Convert.ToInt16 throws OverflowException when a count leaves the short
                        // range, and SetBursts replaces all existing bursts with this single one.
                        burst[0].minCount = System.Convert.ToInt16(1 + (_score * intValue[0]));
                        burst[0].maxCount = System.Convert.ToInt16(1 + (_score * intValue[1]));
                        em.SetBursts(burst);
                    }
                    break;
            }
        }

    }
}
