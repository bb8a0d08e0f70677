/*
 * Runs one round of a timing game. Update spins the circle by RotZ each frame and reads the lead
 * pointer's angle into PointerZ. TouchDown scores a tap when that angle is within limit of zero
 * and calls Fail otherwise; Update also calls Fail once the pointer passes the limit on the far
 * side. When a wave empties, GenPointers builds the next one in the opposite direction, and a
 * level change from Lv inserts the TenEffect interlude first. isWait blocks spinning, taps and
 * failure during transitions. Fail and the ad reward both run overAndGetExp, which adds the earned
 * EXP to the selected spell's level in GameManager.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CircleManager : MonoBehaviour {

	public Transform Circle;
	public Transform Circle2;
	public SpriteRenderer circleImg;
	public SpriteRenderer circleImgIn;
	public Color color1;
	public Color color2;
	public Color color3;
	public int Score;
	public int EXP;
	/// <summary>
	/// Sign (+1 or -1) applied to the wave's start angles in GenPointers, always set together with
	/// the sign of RotZ.
	/// </summary>
	int direction=1;
	/// <summary>
	/// EXP added per hit. It starts at 1 and each TenEffect raises it by one.
	/// </summary>
	int addPoint;
	public Text ScoreLabel;
	public float speed;
	public float limit;
	/// <summary>
	/// Degrees added to Circle's z every frame, not scaled by time, so the spin rate follows the
	/// frame rate.
	/// </summary>
	float RotZ;
	public Transform[] pointerOrigin;
	/// <summary>
	/// Lead pointer angle mapped into the -180..180 range, so 350 is stored as -10.
	/// </summary>
	public float PointerZ;
	public GameObject effect1;
	public GameObject[] SpellBG;
	public GameObject bgs;
	GameManager GM;
	public GameObject End;
	public UIManager UM;

	public GameObject over100fx;
	public ParticleSystem over100fxPS;
	public GameObject homebtn;
	public GameObject up50anel;

	Vector3 circleRot;
	Vector3 circleRot2;
	/// <summary>
	/// Current wave in order. Only index 0 is judged by taps and by the fail test.
	/// </summary>
	public List<Transform> Pointers = new List<Transform>();
	public List<Magic> magic = new List<Magic>();
	/// <summary>
	/// Makes the magic objects restart only once after Score first passes 100.
	/// </summary>
	bool isover100 = false;

	public bool isad = false;

	public Text Combo;
	/// <summary>
	/// True while RotZ is positive. It decides which side of the window Update treats as an
	/// overshoot.
	/// </summary>
	bool isleft;
	public Magic[] magicOrigin;
	public GameObject adsbtn;

	public Text adsbonus;
	public Text adsbonusEXP;
	/// <summary>
	/// Multiplier rolled in Fail and reused by RewardAds.
	/// </summary>
	int adsbonusN;
	public Text topScore;
	public Image expgage;
	public Text lvLabel;
	public Text explabel;

	private bool isIAP;
	/// <summary>
	/// Level reached at the previous hit. A change triggers TenEffect, and the value also sets the
	/// maximum wave size in GenPointers.
	/// </summary>
	int beforeLv;
	public bool isWait=false;
	private void Awake()
	{
		// Cached in Awake because OnEnable calls Init at once, and Awake runs before OnEnable on
		// the same object.
		GM = GameManager.Instance;
	}

	void OnEnable(){
		Init ();

		// These subscriptions are removed in OnDisable, so each enable adds exactly one handler
		// per event.
		EventManager.StartListening (MyEvent.Ad_Circle, RewardAds);
		EventManager.StartListening(MyEvent.SpellLvChange, ShowAfter);
	}
	void OnDisable(){
		EventManager.StopListening (MyEvent.Ad_Circle, RewardAds);
		EventManager.StopListening(MyEvent.SpellLvChange, ShowAfter);
	}
	/// <summary>
	/// Runs overAndGetExp with 0 XP, which redraws the level and bar without adding EXP and keeps
	/// the ad button hidden.
	/// </summary>
	void ShowAfter()
	{
		StartCoroutine(overAndGetExp(0));
	}

	// Update is called once per frame
	void Update () {
		if (!isWait) {
			// Circle2 turns the other way at a fifth of Circle's rate.
			circleRot = Circle.eulerAngles;
			circleRot.z += RotZ;
			Circle.eulerAngles = circleRot;
			circleRot2 = Circle2.eulerAngles;
			circleRot2.z += RotZ *-0.2f;
			Circle2.eulerAngles = circleRot2;
		}

		if (Pointers.Count > 0) {
			float z = Pointers [0].eulerAngles.z;
			float z2;
			// eulerAngles.z reads back in 0..360, so the first branch does the work: 200 becomes
			// -160.
			if (z > 180) {
				z2 = z - 360;
			} else if (z < -180) {
				z2 = z + 360;
			} else {
				z2 = z;
			}
			PointerZ = z2;
		}

		// The label shows EXP, which grows by addPoint per hit, not the hit count Score.
		ScoreLabel.text = EXP.ToString ();

		if (!isWait) {
			// The overshoot side follows the spin direction: with isleft, a PointerZ above +limit
			// fails; otherwise a PointerZ below -limit fails.
			if (isleft) {
				if (PointerZ > limit) {
					Fail ();
				}
			} else {
				if (PointerZ < -limit) {
					Fail ();
				}
			}
		}
	}


	void Init(){
		ThirdpartyManager.Instance.HideBanner ();

		isIAP = false;
		up50anel.SetActive (false);
		isad = false;
		homebtn.SetActive (false);
		isover100 = false;
		GM.isPlaying = true;
		bgs.SetActive (true);
		End.SetActive (false);
		isWait = false;
		beforeLv = 0;

		// starteffect, started at the end of Init, immediately snaps the scale to 3 and tweens it
		// back to 1.
		Circle.DOScale (Vector3.one,1f);
		circleImg.DOFade (1, 1f);

		Score = 0;
		EXP = 0;
		addPoint = 1;
		isleft = true;
		// RotZ starts positive to match isleft being true. The first GenPointers call flips both,
		// so the first real wave spins negative.
		RotZ = speed;
		// This starting pointer is replaced before any play: starteffect clears Pointers and hides
		// every pointer before its first yield.
		Pointers.Clear ();
		Pointers.Add (pointerOrigin[0]);

		for(int i=0;i< pointerOrigin.Length; i++){
			pointerOrigin [i].gameObject.SetActive (false);
		}
		pointerOrigin [0].gameObject.SetActive (true);
		for (int i = 0; i < Pointers.Count; i++) {
			Vector3 angles = Vector3.zero;
			angles.z = Random.Range (-50, -180);
			Pointers [i].eulerAngles = angles;
		}

		for(int i=0;i< magicOrigin.Length; i++){
			magicOrigin [i].gameObject.SetActive (false);
		}
		magic.Clear ();
		// Spell types 0-4 use the magic object of the same index, 5 uses all five, and 6-15 each
		// use one pair in order (0,1), (0,2) … (3,4). Any other value adds none.
		switch (GM.MySpell_Type [GM.SeletedSpell]) {
		case 5:
			magic.Add (magicOrigin[0]);
			magic.Add (magicOrigin[1]);
			magic.Add (magicOrigin[2]);
			magic.Add (magicOrigin[3]);
			magic.Add (magicOrigin[4]);
			break;
		case 6:
			magic.Add (magicOrigin[0]);
			magic.Add (magicOrigin[1]);
			break;
		case 7:
			magic.Add (magicOrigin[0]);
			magic.Add (magicOrigin[2]);
			break;
		case 8:
			magic.Add (magicOrigin[0]);
			magic.Add (magicOrigin[3]);
			break;
		case 9:
			magic.Add (magicOrigin[0]);
			magic.Add (magicOrigin[4]);
			break;
		case 10:
			magic.Add (magicOrigin[1]);
			magic.Add (magicOrigin[2]);
			break;
		case 11:
			magic.Add (magicOrigin[1]);
			magic.Add (magicOrigin[3]);
			break;
		case 12:
			magic.Add (magicOrigin[1]);
			magic.Add (magicOrigin[4]);
			break;
		case 13:
			magic.Add (magicOrigin[2]);
			magic.Add (magicOrigin[3]);
			break;
		case 14:
			magic.Add (magicOrigin[2]);
			magic.Add (magicOrigin[4]);
			break;
		case 15:
			magic.Add (magicOrigin[3]);
			magic.Add (magicOrigin[4]);
			break;
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			magic.Add (magicOrigin[GM.MySpell_Type [GM.SeletedSpell]]);
			break;
		}
		for(int i=0;i< magic.Count; i++){
			magic [i].gameObject.SetActive (true);
			magic [i].OnOwnScoreChange (0);
		}
		over100fx.SetActive (false);
		SetBG ();
		StartCoroutine (starteffect ());
	}

	void SetBG(){
		// Uses the same type-to-index mapping as Init, so the backgrounds match the active magic
		// objects.
		for(int i=0;i< SpellBG.Length; i++){
			SpellBG [i].SetActive (false);
		}
		switch(GM.MySpell_Type [GM.SeletedSpell]){
		case 5:
			for (int i = 0; i < 5; i++) {
				SpellBG [i].SetActive (true);
			}
			break;
		case 6:
			SpellBG [0].SetActive (true);
			SpellBG [1].SetActive (true);
			break;
		case 7:
			SpellBG [0].SetActive (true);
			SpellBG [2].SetActive (true);
			break;
		case 8:
			SpellBG [0].SetActive (true);
			SpellBG [3].SetActive (true);
			break;
		case 9:
			SpellBG [0].SetActive (true);
			SpellBG [4].SetActive (true);
			break;
		case 10:
			SpellBG [1].SetActive (true);
			SpellBG [2].SetActive (true);
			break;
		case 11:
			SpellBG [1].SetActive (true);
			SpellBG [3].SetActive (true);
			break;
		case 12:
			SpellBG [1].SetActive (true);
			SpellBG [4].SetActive (true);
			break;
		case 13:
			SpellBG [2].SetActive (true);
			SpellBG [3].SetActive (true);
			break;
		case 14:
			SpellBG [2].SetActive (true);
			SpellBG [4].SetActive (true);
			break;
		case 15:
			SpellBG [3].SetActive (true);
			SpellBG [4].SetActive (true);
			break;
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			SpellBG [GM.MySpell_Type [GM.SeletedSpell]].SetActive (true);
			break;
		}
	}
	public void TouchDown(){
		// The inner tween is killed first so the colour snaps to color1 before any flash.
		if (!isWait &&Pointers.Count>0) {
			circleImgIn.DOKill ();
			circleImgIn.color = color1;
			float abs = Mathf.Abs (PointerZ);
			// The window is symmetric: with a limit of 15, a PointerZ of -12 hits and 20 fails.
			if (abs <= limit) {
                ////점수
				effect1.SetActive (false);
				// Deactivating and then reactivating restarts the effect at the child named ball0.
				effect1.transform.position = Pointers [0].Find ("ball0").position;
				effect1.SetActive (true);

				Score++;
				EXP += addPoint;
				GM.CheckSound ();

				// Integer division and then +1. Score 7 with 2 magics gives 4. Past 100 the magics
				// restart at 0 and 100/count is subtracted, so Score 101 with 2 magics gives 51 -
				// 50 = 1.
				int ScorePerMagic =  Score / magic.Count + 1;
				if (Score > 100) {
					over100fx.SetActive (true);
					var em = over100fxPS.emission;
					// Particle emission grows with score: Score 101 emits 10.1 per second.
					em.rateOverTime = Score*0.1f;

					if (!isover100) {
						isover100 = true;
						for(int i=0;i< magic.Count; i++){
							magic [i].gameObject.SetActive (false);
							magic [i].gameObject.SetActive (true);
							magic [i].OnOwnScoreChange (0);
						}
					}
					ScorePerMagic -= (100 / magic.Count);
				}
				for (int i = 0; i < magic.Count; i++) {
					magic [i].OnOwnScoreChange (ScorePerMagic);
				}

				// Removing the hit pointer makes the next pointer in the wave index 0.
				Pointers [0].gameObject.SetActive (false);
				Pointers.RemoveAt (0);
				// From() flashes color2 and tweens back to the color1 set above.
				circleImgIn.DOColor (color2, 0.5f).From ();
				// On a level change, TenEffect clears the remaining pointers and builds the next
				// wave itself. Otherwise a new wave starts only once this one is used up.
				if (beforeLv != Lv (Score)) {
					if (!isWait) {
						StartCoroutine (TenEffect ());
					}
				} else {
					if (Pointers.Count < 1) {
						GenPointers ();
					}
				}
				beforeLv = Lv (Score);
			} else {
				Fail ();
			}
		}
	}
	/// <summary>
	/// Maps the hit count to a level using thresholds per spell type. Types 0, 2 and 3 reach 6 at
	/// 100 hits; other types reach 7. Type 0 with s = 30 gives 2.
	/// </summary>
	int Lv(int s){
		int lv = 0;
		switch(GM.MySpell_Type [GM.SeletedSpell]){
		case 0:
			if (s < 10) {
				lv = 0;
			} else if (s < 25) {
				lv = 1;
			} else if (s < 40) {
				lv = 2;
			} else if (s < 55) {
				lv = 3;
			} else if (s < 80) {
				lv = 4;
			} else if (s < 100) {
				lv = 5;
			} else {
				lv = 6;
			}
			break;
		case 1:
			if (s < 8) {
				lv = 0;
			} else if (s < 15) {
				lv = 1;
			} else if (s < 30) {
				lv = 2;
			} else if (s < 45) {
				lv = 3;
			} else if (s < 60) {
				lv = 4;
			} else if (s < 85) {
				lv = 5;
			} else if (s < 100) {
				lv = 6;
			} else {
				lv = 7;
			}
			break;
		case 2:
			if (s < 10) {
				lv = 0;
			} else if (s < 25) {
				lv = 1;
			} else if (s < 40) {
				lv = 2;
			} else if (s < 55) {
				lv = 3;
			} else if (s < 80) {
				lv = 4;
			} else if (s < 100) {
				lv = 5;
			} else {
				lv = 6;
			}
			break;
		case 3:
			if (s < 10) {
				lv = 0;
			} else if (s < 25) {
				lv = 1;
			} else if (s < 40) {
				lv = 2;
			} else if (s < 55) {
				lv = 3;
			} else if (s < 80) {
				lv = 4;
			} else if (s < 100) {
				lv = 5;
			} else {
				lv = 6;
			}
			break;
		case 4:
			if (s < 10) {
				lv = 0;
			} else if (s < 20) {
				lv = 1;
			} else if (s < 30) {
				lv = 2;
			} else if (s < 40) {
				lv = 3;
			} else if (s < 60) {
				lv = 4;
			} else if (s < 80) {
				lv = 5;
			} else if (s < 100) {
				lv = 6;
			} else {
				lv = 7;
			}
			break;
		default:
			if (s < 10) {
				lv = 0;
			} else if (s < 20) {
				lv = 1;
			} else if (s < 30) {
				lv = 2;
			} else if (s < 40) {
				lv = 3;
			} else if (s < 60) {
				lv = 4;
			} else if (s < 80) {
				lv = 5;
			} else if (s < 100) {
				lv = 6;
			} else {
				lv = 7;
			}
			break;
		}
		return lv;
	}


	void Fail(){
		// Setting isWait first stops Update from calling Fail again and makes TouchDown ignore
		// taps.
		isWait = true;
		GM.failSound();

		// The integer overload excludes the maximum, so the multiplier is 3, 4 or 5.
		adsbonusN = Random.Range (3, 6);
		adsbonus.text = "X" +adsbonusN;
		adsbonusEXP.text = "+" + (adsbonusN * EXP).ToString() + "EXP";

		topScore.transform.DOKill ();
		topScore.transform.localScale = Vector3.one;
		// The label first shows the old record. On a new record, GM.TopExp is updated and the new
		// value appears after the first tween completes.
		topScore.text = "TOP " + GM.TopExp;
		if (GM.TopExp < EXP) {
			GM.TopExp = EXP;
			topScore.transform.DOScale (Vector3.one, 1f).From ().OnComplete(()=>{
				topScore.transform.DOScale (Vector3.one*1.5f,0.5f).From().SetEase(Ease.InBack);
				topScore.text = "TOP " + GM.TopExp;
			});
		}

		// The base EXP is credited at once, before the end screen appears.
		StartCoroutine (overAndGetExp (EXP));

		// After the 0.5 s colour tween, the wave is cleared, the circle fades and the End panel
		// shows.
		circleImgIn.DOColor (color3, 0.5f).OnComplete(() =>{
			Pointers.Clear();
			for(int i=0;i< pointerOrigin.Length; i++){
				pointerOrigin [i].gameObject.SetActive (false);
			}
			circleImg.DOFade (0, 0.5f);
			circleImgIn.DOFade(0,0.5f);
			bgs.SetActive(false);
			End.SetActive(true);
		});
		Debug.Log("게임오버");
	}
	public void ShowAds(){
		// isad allows only one reward ad per round; Init resets it.
		if (!isad) {
			ThirdpartyManager.Instance.ShowRewardAd(RewardType.CircleExp);
		}
	}
	void RewardAds(){
		isad = true;
		// Fail has already credited EXP, so with the ad the round grants (1 + adsbonusN) × EXP in
		// total.
		StartCoroutine (overAndGetExp (adsbonusN * EXP));
	}

	/// <summary>
	/// Shows the current level, waits 1 s, and then consumes whole levels from stored plus new EXP.
	/// If LvExpToUp(3) is 100, level 3 with 80 stored plus 50 gained gives level 4 with 30.
	/// </summary>
	IEnumerator overAndGetExp(int xp){
		homebtn.SetActive (false);
		// The button is offered only when there is EXP to multiply and no ad has been used.
		adsbtn.SetActive (xp > 0 &&  !isad);
		int lv = GM.MySpell_Lv [GM.SeletedSpell];
		lvLabel.text = "Lv." + lv;
		expgage.DOKill ();
		explabel.text = GM.MySpell_Exp [GM.SeletedSpell] + "/" + GM.LvExpToUp (lv);
		expgage.fillAmount = GM.expfloat (GM.SeletedSpell);
		yield return new WaitForSeconds (1f);
		int nextLvExp = GM.LvExpToUp (lv);
		int totalExp = xp + GM.MySpell_Exp [GM.SeletedSpell];
		int startexp =  GM.MySpell_Exp[GM.SeletedSpell];
		while (totalExp >= nextLvExp) {
			totalExp -= nextLvExp;
			// Runs alongside this coroutine and counts the label up to the level's maximum while
			// the bar fills. After the first level the count starts from 0.
			StartCoroutine(showExp (startexp, lv,2));
			lv++;
			nextLvExp = GM.LvExpToUp (lv);
			expgage.DOFillAmount (1, 0.5f);
			yield return new WaitForSeconds (0.5f);
			startexp = 0;
			expgage.DOKill ();
			expgage.fillAmount = 0;
			GM.lvupSound ();
			lvLabel.text = "Lv." + lv;
			lvLabel.transform.DOPunchScale (Vector3.one * 0.5f, 0.5f, 3);
		}
		// GameManager values are written only after the loop, so they are unchanged during the
		// animation.
		GM.MySpell_Lv [GM.SeletedSpell] = lv;
		GM.MySpell_Exp [GM.SeletedSpell] = totalExp;
		expgage.DOFillAmount (GM.expfloat (GM.SeletedSpell), 0.5f);

		float t = 0;
		// t advances at twice real time, so the label counts to the remainder in about half a
		// second.
		while (t < 1) {
			t += Time.deltaTime*2;
			int max = GM.LvExpToUp (lv);
			int x = (int)Mathf.Lerp (startexp, totalExp, t);
			explabel.text = x + "/" + max;
			yield return null;
		}

		// From spell level 20 upward, each call has a 15% chance to show the panel, at most once
		// per round because Init resets isIAP.
		if (GM.MySpell_Lv [GM.SeletedSpell] >= 20) {
			if (!isIAP) {
				if (Random.value < 0.15f) {
					isIAP = true;
					up50anel.SetActive (true);
				}
			}
		}
		homebtn.SetActive (true);
	}
	/// <summary>
	/// Counts the label from startExp to the level maximum over 1/speed seconds.
	/// </summary>
	IEnumerator showExp(int startExp, int lv,float speed){
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime*speed;
			int max = GM.LvExpToUp (lv);
			int x = (int)Mathf.Lerp (startExp, max, t);
			explabel.text = x + "/" + max;
			yield return null;
		}
	}

	void GenPointers(){
		// The direction alternates each wave, and RotZ and direction must keep the same sign as
		// isleft for the fail test in Update to hold.
		isleft = !isleft;
		// Speed rises by 0.005 per hit: Score 40 gives 2.7.
		speed =2.5f + Score * 0.1f*0.05f;
		if (isleft) {
			RotZ = speed;
			direction = 1;
		} else {
			RotZ = -speed;
			direction = -1;
		}

		for(int i=0;i< pointerOrigin.Length; i++){
			pointerOrigin [i].gameObject.SetActive (false);
		}
		// The wave size grows with the current level, from 1 up to 1+beforeLv pointers, capped at
		// the number of pointer objects.
		int MakePointer = Random.Range(1, 2+beforeLv);
		if (MakePointer > pointerOrigin.Length) {
			MakePointer = pointerOrigin.Length;
		}
		float[] pZ = new float[MakePointer];
		for(int i=0;i< MakePointer; i++){
			Pointers.Add(pointerOrigin[i]);
			pointerOrigin [i].gameObject.SetActive (true);
			if (i == 0) {
				// The first pointer starts 90-110 degrees from the target. Each later one trails
				// the previous by 20-40 more, so they arrive in sequence. The sign direction mirrors
				// this for the current direction.
				pZ [0] = Random.Range (-90, -110);
			} else {
				pZ [i] = pZ [i - 1] + Random.Range (-20, -40);
			}
		}
		// Pointers is empty whenever this runs (the wave was used up, or it was cleared by
		// TenEffect or starteffect), so index i lines up with pZ[i].
		for (int i = 0; i < Pointers.Count; i++) {
			Vector3 angles = Vector3.zero;
			angles.z = direction * pZ [i];
			Pointers [i].eulerAngles = angles;
		}
	}

	/// <summary>
	/// Level interlude. It raises the EXP per hit, zooms the circle out, clears the wave, and about
	/// 3.5 s later restores the circle and builds a new wave. isWait is cleared only at the very
	/// end.
	/// </summary>
	IEnumerator TenEffect(){
		addPoint++;
		GM.RestSound ();
		isWait = true;
		UM.ShakeHand (Score);
		bgs.SetActive (false);
		Circle.DOScale (Vector3.one*3f, 1f);
		circleImg.DOFade(0,0.5f);
		Pointers.Clear();
		circleImgIn.DOKill ();
		circleImgIn.DOColor (Color.clear,0.5f);
		for(int i=0;i< pointerOrigin.Length; i++){
			pointerOrigin [i].gameObject.SetActive (false);
		}
		yield return new WaitForSeconds (0.5f);
		UM.halbaeblur (false);
		yield return new WaitForSeconds (2f);
		Circle.DOScale (Vector3.one, 1f);
		circleImg.DOFade(1,0.5f).SetDelay(0.5f);
		circleImgIn.DOColor (color1, 0.5f).SetDelay (0.5f);
		UM.halbaeblur (true);
		yield return new WaitForSeconds (0.5f);
		bgs.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		GenPointers ();
		isWait = false;
	}
	/// <summary>
	/// Round intro, matching the second half of TenEffect. Zero-duration tweens set the zoomed-out
	/// state at once, and the first wave is built after 1 s.
	/// </summary>
	IEnumerator starteffect(){
		isWait = true;
		UM.ShakeHand (Score);
		bgs.SetActive (false);
		Circle.DOScale (Vector3.one*3f, 0);
		circleImg.DOFade(0,0);
		Pointers.Clear();
		circleImgIn.DOKill ();
		circleImgIn.DOColor (Color.clear, 0);
		for(int i=0;i< pointerOrigin.Length; i++){
			pointerOrigin [i].gameObject.SetActive (false);
		}
		Circle.DOScale (Vector3.one, 1f);
		circleImg.DOFade(1,0.5f).SetDelay(0.5f);
		circleImgIn.DOColor (color1, 0.5f).SetDelay (0.5f);
		UM.halbaeblur (true);
		yield return new WaitForSeconds (0.5f);
		bgs.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		GenPointers ();
		isWait = false;
	}
}
