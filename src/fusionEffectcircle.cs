/*
 * Shows a fusion circle for a type number: it hides every background in bgs and every icon in ins,
 * sets the group's alpha, then turns on one slot or a pair of slots and tints each lit background
 * with GameManager's SpellColor for that type. Types 0 to 5 light the slot with the same index.
 * Types 6 to 15 light each pair of slots 0 to 4 once, in the order
 * (0,1),(0,2),(0,3),(0,4),(1,2),(1,3),(1,4),(2,3),(2,4),(3,4). Any other type leaves everything
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class fusionEffectcircle : MonoBehaviour
{
    /// <summary>
    /// Backgrounds indexed by slot; type 5 reads index 5, so that type needs at least six entries
    /// here and in ins.
    /// </summary>
    public GameObject[] bgs;
    public GameObject[] ins;

    public CanvasGroup cg;
    GameManager GM;
    void Awake()
    {
        GM= GameManager.Instance;
    }
    public void init(int Type)
    {
        // Awake runs only once the object is active, so init can be reached while GM is still
        // null; this lookup covers that case.
        if (GM == null)
            GM = GameManager.Instance;

        // Everything is hidden first so that slots lit by an earlier call do not stay on.
        for(int i = 0; i < bgs.Length; i++)
        {
            bgs[i].SetActive(false);
        }
        for(int i =0; i < ins.Length; i++)
        {
            ins[i].SetActive(false);
        }
        // Types 0 to 4 draw fully opaque; type 5 and every pair draw at half alpha.
        if(Type<5)
          cg.alpha = 1;
        else
          cg.alpha = 0.5f;
        switch (Type)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                // For example, type 3 enables bgs[3] and ins[3] and tints bgs[3] with
                // SpellColor[3]; only backgrounds are tinted, icons keep their own color.
                bgs[Type].SetActive(true);
                bgs[Type].GetComponent<Image>().color = GM.SpellColor[Type];
                ins[Type].SetActive(true);
                break;
            // Both backgrounds of a pair take the pair's own color rather than the colors of its
            // single types; for example, type 11 lights slots 1 and 3 and tints both with
            // SpellColor[11].
            case 6:
                ins[0].SetActive(true); bgs[0].SetActive(true);
                ins[1].SetActive(true); bgs[1].SetActive(true);
                bgs[0].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[1].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 7:
                ins[0].SetActive(true); bgs[0].SetActive(true);
                ins[2].SetActive(true); bgs[2].SetActive(true);
                bgs[0].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[2].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 8:
                ins[0].SetActive(true); bgs[0].SetActive(true);
                ins[3].SetActive(true); bgs[3].SetActive(true);
                bgs[0].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[3].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 9:
                ins[0].SetActive(true); bgs[0].SetActive(true);
                ins[4].SetActive(true); bgs[4].SetActive(true);
                bgs[0].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[4].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 10:
                ins[1].SetActive(true); bgs[1].SetActive(true);
                ins[2].SetActive(true); bgs[2].SetActive(true);
                bgs[1].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[2].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 11:
                ins[1].SetActive(true); bgs[1].SetActive(true);
                ins[3].SetActive(true); bgs[3].SetActive(true);
                bgs[1].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[3].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 12:
                ins[1].SetActive(true); bgs[1].SetActive(true);
                ins[4].SetActive(true); bgs[4].SetActive(true);
                bgs[1].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[4].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 13:
                ins[2].SetActive(true); bgs[2].SetActive(true);
                ins[3].SetActive(true); bgs[3].SetActive(true);
                bgs[2].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[3].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 14:
                ins[2].SetActive(true); bgs[2].SetActive(true);
                ins[4].SetActive(true); bgs[4].SetActive(true);
                bgs[2].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[4].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
            case 15:
                ins[3].SetActive(true); bgs[3].SetActive(true);
                ins[4].SetActive(true); bgs[4].SetActive(true);
                bgs[3].GetComponent<Image>().color = GM.SpellColor[Type];
                bgs[4].GetComponent<Image>().color = GM.SpellColor[Type];
                break;
        }
    }
}
