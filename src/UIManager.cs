using UnityEngine;
using DG.Tweening;

/// <summary>
/// The character of the circle screen: its hand and the blur behind it.
/// </summary>
public class UIManager : MonoBehaviour
{
	public Transform hand;
	public GameObject blur;

	public void ShakeHand(int score){
		hand.DOKill ();
		hand.localScale = Vector3.one;
		// The shake grows a little with the score.
		hand.DOPunchScale (Vector3.one * (0.1f + score * 0.002f), 0.5f, 3);
	}

	public void halbaeblur(bool on){
		blur.SetActive (on);
	}
}
