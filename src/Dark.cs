/*
 * Drives a score-tiered particle effect. Each call to OnOwnScoreChange picks one score band,
 * switches on and plays that band's particle systems, and scales them through their
 * ParticleIncrease component using the score's offset within the band. When isMagicOptimize is
 * set, entering a higher band also cuts back the previous band's systems via Optimize, so the
 * earlier layers stay visible but cost less. OnEnable first lets Magic hide every system, then
 * shows only the base one.
 */
using UnityEngine;

public class Dark : Magic
{

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        particleCount = 9;
        // Re-shows the base layer after base.OnEnable has hidden every entry in particleList, so
        // the effect starts with index 0 visible.
        particleList[0].gameObject.SetActive(true);

    }

    /// <summary>
    /// Bands are 0–9, 10–19, 20–29, 30–39, 40–59, 60–79 and 80–99. A score of 100 or more matches
    /// no branch and changes nothing, and a negative score falls into the first band. Lower bands
    /// are not touched again, so their layers keep whatever size their last Increase gave them.
    /// </summary>
    public override void OnOwnScoreChange(int _score)
    {
        if (_score < 10)
        {
            particleList[0].gameObject.SetActive(true);
            particleList[0].Play();


            // Below 10 the raw score is the growth step, e.g. score 7 gives Increase(7).
            particleList[0].GetComponent<ParticleIncrease>().Increase(_score);
        }
        else if (_score < 20)
        {
            particleList[1].gameObject.SetActive(true);
            particleList[2].gameObject.SetActive(true);
            particleList[1].Play();
            particleList[2].Play();


            // Uses the offset within the band: score 14 gives Increase(4) on both index 1 and
            // index 2.
            particleList[1].GetComponent<ParticleIncrease>().Increase(_score - 10);
            particleList[2].GetComponent<ParticleIncrease>().Increase(_score - 10);
        }
        else if (_score < 30)
        {

            // Only band 0's single system is cut back here, and only once, because isOptimized
            // blocks repeat calls from every later score in this band.
            if (isMagicOptimize && particleList[0].GetComponent<ParticleIncrease>().isOptimized != true)
            {
                particleList[0].GetComponent<ParticleIncrease>().Optimize();
            }

            particleList[3].gameObject.SetActive(true);
            particleList[3].Play();


            particleList[3].GetComponent<ParticleIncrease>().Increase(_score - 20);
        }
        else if (_score < 40)
        {

            // Optimizes both systems of the 10–19 band before adding index 4; score 35 then gives
            // Increase(5).
            if (isMagicOptimize == true)
            {
                if (particleList[1].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[1].GetComponent<ParticleIncrease>().Optimize();
                }
                if (particleList[2].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[2].GetComponent<ParticleIncrease>().Optimize();
                }
            }
            particleList[4].gameObject.SetActive(true);
            particleList[4].Play();


            particleList[4].GetComponent<ParticleIncrease>().Increase(_score - 30);
        }
        else if (_score < 60)
        {

            if (isMagicOptimize == true)
            {
                if (particleList[3].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[3].GetComponent<ParticleIncrease>().Optimize();
                }
                if (particleList[4].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[4].GetComponent<ParticleIncrease>().Optimize();
                }
            }
            // This band is 20 points wide and lights five systems, indexes 5 through 9, together.
            particleList[5].gameObject.SetActive(true);
            particleList[5].Play();

            particleList[6].gameObject.SetActive(true);
            particleList[6].Play();

            particleList[7].gameObject.SetActive(true);
            particleList[7].Play();

            particleList[8].gameObject.SetActive(true);
            particleList[8].Play();

            particleList[9].gameObject.SetActive(true);
            particleList[9].Play();


            // Worked example: score 47 lies in 40–59, so each of indexes 5–9 receives Increase(7).
            particleList[5].GetComponent<ParticleIncrease>().Increase(_score - 40);
            particleList[6].GetComponent<ParticleIncrease>().Increase(_score - 40);
            particleList[7].GetComponent<ParticleIncrease>().Increase(_score - 40);
            particleList[8].GetComponent<ParticleIncrease>().Increase(_score - 40);
            particleList[9].GetComponent<ParticleIncrease>().Increase(_score - 40);

        }
        else if (_score < 80)
        {

            if (isMagicOptimize == true)
            {
                if (particleList[5].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[5].GetComponent<ParticleIncrease>().Optimize();
                }
                if (particleList[6].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[6].GetComponent<ParticleIncrease>().Optimize();
                }
                if (particleList[7].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[7].GetComponent<ParticleIncrease>().Optimize();
                }

                if (particleList[8].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[8].GetComponent<ParticleIncrease>().Optimize();
                }

                if (particleList[9].GetComponent<ParticleIncrease>().isOptimized != true)
                {

                    particleList[9].GetComponent<ParticleIncrease>().Optimize();
                }
            }
            particleList[10].gameObject.SetActive(true);
            particleList[10].Play();

            particleList[11].gameObject.SetActive(true);
            particleList[11].Play();

            particleList[12].gameObject.SetActive(true);
            particleList[12].Play();

            particleList[10].GetComponent<ParticleIncrease>().Increase(_score - 60);
            particleList[11].GetComponent<ParticleIncrease>().Increase(_score - 60);
            particleList[12].GetComponent<ParticleIncrease>().Increase(_score - 60);


        }
        else if (_score < 100)
        {

            // Only index 10's flag is tested. While it is still false, all three 60–79 systems are
            // optimized together, and Optimize itself returns early for any that are already done.
            if (isMagicOptimize && particleList[10].GetComponent<ParticleIncrease>().isOptimized != true)
            {
                particleList[10].GetComponent<ParticleIncrease>().Optimize();
                particleList[11].GetComponent<ParticleIncrease>().Optimize();
                particleList[12].GetComponent<ParticleIncrease>().Optimize();
            }

            particleList[13].gameObject.SetActive(true);
            particleList[13].Play();


            // Last band: score 95 gives Increase(15) on index 13.
            particleList[13].GetComponent<ParticleIncrease>().Increase(_score - 80);
        }
    }
}
