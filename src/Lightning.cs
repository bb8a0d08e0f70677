/*
 * Score-tiered lightning effect on Magic with one particle system per band. OnOwnScoreChange
 * activates, plays and grows the band's system by the score's offset. From the 40–54 band onward,
 * it optimizes the previous band's system when isMagicOptimize is set.
 */
using UnityEngine;

public class Lightning : Magic
{

    protected override void Awake()
    {
        base.Awake();

    }
    protected override void OnEnable()
    {
        base.OnEnable();
        particleCount = 6;
        particleList[0].gameObject.SetActive(true);
    }


    public override void OnOwnScoreChange(int _score)
    {
        // Bands are 0–9, 10–24, 25–39, 40–54, 55–79 and 80–99; 100 and above change nothing.
        if (_score < 10)
        {
            particleList[0].gameObject.SetActive(true);
            particleList[0].Play();
            particleList[0].GetComponent<ParticleIncrease>().Increase(_score);
        }
        else if (_score < 25)
        {
            particleList[1].gameObject.SetActive(true);
            particleList[1].Play();
            particleList[1].GetComponent<ParticleIncrease>().Increase(_score - 10);
        }
        else if (_score < 40)
        {
            // No optimization runs on entering 25–39, so the 10–24 system keeps its full settings.
            particleList[2].gameObject.SetActive(true);
            particleList[2].Play();
            particleList[2].GetComponent<ParticleIncrease>().Increase(_score - 25);
        }
        else if (_score < 55)
        {
            if (isMagicOptimize && particleList[2].GetComponent<ParticleIncrease>().isOptimized != true)
            {
                particleList[2].GetComponent<ParticleIncrease>().Optimize();
            }
            particleList[3].gameObject.SetActive(true);
            particleList[3].Play();
            particleList[3].GetComponent<ParticleIncrease>().Increase(_score - 40);
        }
        else if (_score < 80)
        {
            // This unbraced if governs only the nested if below it; the activation lines after it
            // run regardless of isMagicOptimize.
            if(isMagicOptimize)
            if (particleList[3].GetComponent<ParticleIncrease>().isOptimized != true)
            {
                particleList[3].GetComponent<ParticleIncrease>().Optimize();
            }
            particleList[4].gameObject.SetActive(true);
            particleList[4].Play();
            particleList[4].GetComponent<ParticleIncrease>().Increase(_score - 55);
        }
        else if (_score < 100)
        {
            if (isMagicOptimize && particleList[4].GetComponent<ParticleIncrease>().isOptimized != true)
            {
                particleList[4].GetComponent<ParticleIncrease>().Optimize();
            }
            particleList[5].gameObject.SetActive(true);
            particleList[5].Play();
            // Score 90 gives Increase(10) on index 5.
            particleList[5].GetComponent<ParticleIncrease>().Increase(_score - 80);
        }
    }
}
