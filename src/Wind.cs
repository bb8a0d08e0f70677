/*
 * Wind is a Magic effect that turns on more particle systems as its own score climbs through fixed
 * bands. Each band plays one or two entries of particleList and passes ParticleIncrease the score
 * minus that band's lower bound. From 55 upward, when isMagicOptimize is set, earlier systems are
 * optimized once instead of growing further.
 */
using UnityEngine;
public class Wind : Magic
{
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        particleList [0].gameObject.SetActive (true);
        // This is assigned after base.OnEnable, so this value is the one that holds.
        particleCount = 6;
    }


    public override void OnOwnScoreChange(int _score){
        // For example, score 30 falls in the 25–39 band, so particleList[2] plays and gets
        // Increase(5).
        if (_score < 10) {
            particleList[0].gameObject.SetActive(true);
            particleList[0].Play ();
            particleList[0].GetComponent<ParticleIncrease> ().Increase(_score);
        } else if (_score < 25) {
            particleList[1].gameObject.SetActive(true);
            particleList[1].Play ();
            particleList[1].GetComponent<ParticleIncrease> ().Increase (_score - 10);
        } else if (_score < 40) {
            particleList[2].gameObject.SetActive(true);
            particleList[2].Play ();
            particleList[2].GetComponent<ParticleIncrease> ().Increase (_score - 25);

        } else if (_score < 55) {
            particleList[3].gameObject.SetActive(true);
            particleList[3].Play ();
            particleList[4].gameObject.SetActive(true);
            particleList[4].Play ();
            particleList[3].GetComponent<ParticleIncrease> ().Increase (_score - 40);
            particleList[4].GetComponent<ParticleIncrease> ().Increase (_score - 40);
        } else if (_score < 80) {
            // Between 55 and 79, systems 3 and 4 stop growing and are optimized only once, guarded
            // by isOptimized, while system 5 grows.
            if (isMagicOptimize) {
                if (!particleList[3].GetComponent<ParticleIncrease> ().isOptimized) {
                    particleList[3].GetComponent<ParticleIncrease> ().Optimize ();
                }
                if (!particleList[4].GetComponent<ParticleIncrease> ().isOptimized) {
                    particleList[4].GetComponent<ParticleIncrease> ().Optimize ();
                }
            }
            particleList[5].gameObject.SetActive(true);
            particleList[5].Play ();
            particleList[5].GetComponent<ParticleIncrease> ().Increase (_score - 55);

        }else if (_score < 100){
            if(isMagicOptimize && !particleList[5].GetComponent<ParticleIncrease> ().isOptimized){
                particleList[5].GetComponent<ParticleIncrease> ().Optimize ();
            }
        }
    }
}
