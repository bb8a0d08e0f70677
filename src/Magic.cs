/*
 * Base class for score-driven particle effects. Subclasses override OnOwnScoreChange, which the
 * OwnScore setter calls on every assignment, even when the value is unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Magic : MonoBehaviour
{

    public List<ParticleSystem> particleList;

    public int particleCount;
    private int ownScore;
    public int OwnScore
    {
        get { return ownScore; }

        set
        {
            ownScore = value;
            OnOwnScoreChange(value);
        }
    }
    
    protected bool isMagicOptimize;

    /// <summary>
    /// Awake switches every system on, then OnEnable, which Unity runs after it on first
    /// activation, switches them all off again.
    /// </summary>
    protected virtual void Awake()
    {
        for (int i = 0; i < particleList.Count; i++)
        {
            particleList[i].gameObject.SetActive(true);
        }
    }

    protected virtual void OnEnable()
    {
        for (int i = 0; i < particleList.Count; i++)
        {
            particleList[i].gameObject.SetActive(false);
        }
    }

    public virtual void OnOwnScoreChange(int _ownScore)
    {
    }

    /// <summary>
    /// Starts at index 1, so the first system stays in whatever state it had.
    /// </summary>
    public void Clear()
    {
        for (int i = 1; i < particleList.Count; i++)
        {
            particleList[i].gameObject.SetActive(false);
        }
    }
}
