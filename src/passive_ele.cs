/*
 * Holds UI references: a gauge image, two texts and an effect object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class passive_ele : MonoBehaviour
{
    public Image gage;
    public Text desc, gagedesc;
    public GameObject upFx;
}
