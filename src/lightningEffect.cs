/*
 * On each enable, picks up to three enemies from BattleManager in a greedy chain: the enemy
 * nearest this object, then the one nearest that enemy, then the one nearest the second. It places
 * an effect marker on each, threads the line through their positions and hits each with the parent
 * Bolt's damage. FixedUpdate then narrows the line until it disappears.
 */
using System.Collections.Generic;
using UnityEngine;

public class lightningEffect : MonoBehaviour
{
    BattleManager BM;
    Transform myT;
    public LineRenderer Line;
    Bolt bolt;
    public Transform[] fxT;
    float linewidth;
    public Transform target1, target2, target3;
    public List<Transform> targets = new List<Transform>();
    void Awake()
    {
        BM =FindObjectOfType<BattleManager>();
        myT = transform;
        bolt = transform.GetComponentInParent<Bolt>();
    }
    private void OnEnable()
    {
        // OnEnable runs on every activation, so width, targets and the candidate list are reset
        // here rather than in Awake.
        linewidth = 2;
        target1 = null; target2 = null; target3 = null;
        targets.Clear();
        for (int i = 0; i < BM.enemy.Count; i++)
        {
            targets.Add(BM.enemy[i]);
        }
        for(int i=0;i<fxT.Length;i++)
        {
            fxT[i].gameObject.SetActive(false);
        }
        float minDis = Vector2.Distance(myT.position, targets[0].position);
        for (int i = 0; i < targets.Count; i++)
        {
            float dis = Vector2.Distance(myT.position, targets[i].position);

            // The search is seeded with the first enemy's distance and the loop starts at index 0,
            // so some enemy is always chosen; with equal distances, the later one in the list
            // wins.
            if (dis <= minDis)
            {
                minDis = dis;
                target1 = targets[i];
            }
        }
        // Removing each pick keeps it out of later hops, so the chosen targets are distinct.
        targets.Remove(target1);
        if (targets.Count > 0)
        {
            minDis = Vector2.Distance(target1.position, targets[0].position);
            for (int i = 0; i < targets.Count; i++)
            {
                float dis = Vector2.Distance(target1.position, targets[i].position);

                if (dis <= minDis)
                {
                    minDis = dis;
                    target2 = targets[i];
                }
            }
            targets.Remove(target2);
        }
        // This branch runs only if enemies remain after the second pick, which means target2 was
        // set.
        if (targets.Count > 0)
        {
            minDis = Vector2.Distance(target2.position, targets[0].position);
            for (int i = 0; i < targets.Count; i++)
            {
                float dis = Vector2.Distance(target2.position, targets[i].position);

                if (dis <= minDis)
                {
                    minDis = dis;
                    target3 = targets[i];
                }
            }
            targets.Remove(target3);
        }
        if (target1 != null)
        {
            // The point count grows with each target found; with two enemies, the line ends with
            // two points, at target1 and target2.
            Line.positionCount = 1;
            fxT[0].gameObject.SetActive(true);
            fxT[0].position=target1.position;
            Line.SetPosition(0, fxT[0].position);
            target1.GetComponent<Monster>().Hit(bolt.damage, 3);
           
        }
        if(target2!=null)
        {
            Line.positionCount = 2;
            fxT[1].gameObject.SetActive(true);
            fxT[1].position = target2.position;
            Line.SetPosition(1, fxT[1].position);
            target2.GetComponent<Monster>().Hit(bolt.damage, 3);
            
        }
        if (target3 != null)
        {
            Line.positionCount = 3;
            fxT[2].gameObject.SetActive(true);
            fxT[2].position = target3.position;
            Line.SetPosition(2, fxT[2].position);
           target3.GetComponent<Monster>().Hit(bolt.damage, 3);
            
        }
    }
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the width falls from 2 at 4
        // per second, reaches zero after half a second and is then held at 0.
        if (linewidth > 0)
            linewidth -= Time.deltaTime*4;
        else
            linewidth = 0;
        Line.startWidth = linewidth;
        Line.endWidth = linewidth;
    }
}
