/*
 * Monster keeps an enemy's hit points and shows them on a gauge, with the HP scaled from the
 * GameManager stage and its MonSize. OnEnable runs Init, which restarts the spawn effect, picks a
 * random sprite, sets the soul reward and refills HP. Hit and Kill lower HP. Once HP is zero and
 * no chain move is running, LateUpdate calls Dead, which removes the monster from
 * BattleManager.enemy and spawns souls. MoveToOther starts a coroutine that carries damage from
 * monster to monster.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class Monster : MonoBehaviour {

	public bool LastBoss;
	public int HP;
	Transform myT;

	public Transform gage;
	GameManager GM;
	public GameObject winFx;
	public GameObject killfx;
	public SpriteRenderer sprite;
	BattleManager BM;
	public GameObject spriteObj;
	public GameObject Deadfx;
	public GameObject bornfx;
	public MonSize Size;
	public Transform imgobj;
	public GameObject hpbar;
	int soul;
	int dmg;
	bool isMoving;
	bool isdead;

	void Awake(){
		GM = GameManager.Instance;
		BM = Object.FindObjectOfType<BattleManager> ();
		myT = transform;
	}

	/// <summary>
	/// a is the stage divided by ten, truncated. At stage 25, a = 2 and NormalHP is 300. At or
	/// below stage 100, MiddleHp is 42, so Big gets 126, Middle gets 42 and any other size gets 14,
	/// never below 1.
	/// </summary>
	int FullHP(){
		int a = (int)(GM.stage * 0.1f);
		int NormalHP = GM.stage * 10 + 10 + 10 * a * a;
		if(LastBoss){
			return NormalHP + (GM.stage - 100) * NormalHP + 100000;
		}
		if(GM.stage <= 100){
			int MiddleHp = a * a * 10 + 2;
			switch(Size){
			case MonSize.Big : return MiddleHp * 3;
			case MonSize.Middle : return MiddleHp;
			default :int x = Mathf.FloorToInt (MiddleHp / 3); if(x < 1){x = 1;} return x;
			
			}
		}else{
			switch(Size){
			case MonSize.Big : return NormalHP + (GM.stage - 100) * NormalHP;
			case MonSize.Middle : return NormalHP + (GM.stage - 100) * NormalHP;
			default : return (GM.stage - 1) + 1 + 3 * a * a;
			}

		}
	}
	void OnEnable(){
		if (GM == null) {
			GM = GameManager.Instance;
		}
		Init ();
	}
	public void Init(){
		bornfx.SetActive (false);
		bornfx.SetActive (true);

		spriteObj.SetActive (true);
		Deadfx.SetActive (false);
		hpbar.SetActive (true);
		if (BM == null) {
			BM = Object.FindObjectOfType<BattleManager> ();
		}
		isdead = false;
		int a = (int)(GM.stage * 0.1f);
		if(Size == MonSize.Big){
			soul = 2 + a * 5;
			sprite.sprite = GM.enemyBosssprite [Random.Range (0, GM.enemyBosssprite.Length)];
		}else{
			soul = 1 + a * 3;
			sprite.sprite = GM.enemysprite [Random.Range (0, GM.enemysprite.Length)];
		}

		imgobj.DOKill ();
		imgobj.localScale = Vector3.one;
		float duration = Random.Range(0.4f, 0.7f);
		imgobj.DOScaleY (0.9f, duration).SetLoops (-1, LoopType.Yoyo).SetEase (Ease.InOutQuad);
		sprite.DOKill ();
		sprite.color = Color.white;
		// HP is filled before SetHpGage so the gauge starts full.
		HP = FullHP ();

		winFx.SetActive (false);
		killfx.SetActive (false);
		myT.DOKill ();
		SetHpGage ();
	}

	public void Hit(int damage, int type){
		if (!isdead) {
			sprite.DOKill ();
			sprite.color = Color.white;

			// From makes the sprite flash from red back to white over half a second.
			sprite.DOColor (Color.red, 0.5f).From ();
			HP -= damage;
			if (HP <= 0) {
				HP = 0;
			}
			BM.GenHUD (damage.ToString (), type, transform.position);
			SetHpGage ();
		}
	}

	public void Kill(){
		if (!LastBoss) {
			killfx.SetActive(false);
			killfx.SetActive(true);
			HP = 0;
			SetHpGage ();
		}
	}

	void SetHpGage(){
		// The gauge width is HP divided by the current FullHP, clamped at zero; for example, 30 of
		// 126 gives about 0.24.
		float fillGage = (HP * 1f) / FullHP ();
		if (fillGage < 0) {
			fillGage = 0;
		}
		gage.localScale = new Vector3 (fillGage, 1, 1);
	}

	void Dead(){
		if (!isdead) {
			GM.CheckSound ();
			isdead = true;
			BM.enemy.Remove (myT);
		
			hpbar.SetActive (false);
			spriteObj.SetActive (false);
			Deadfx.SetActive (true);
			BM.kill++;
			BM.GenSoul (myT.position, soul);
		}
	}

	public void MoveToOther(Monster[] others , int damage){
		isMoving = true;
		// The damage carried along the chain is half the incoming value, with a minimum of 1.
		dmg = (int)(damage * 0.5f);
		if (dmg < 1) {
			dmg = 1;
		}
		StartCoroutine (move (others));
	}

	void LateUpdate(){
		// isMoving holds off death until the chain coroutine ends, so a monster at zero HP still
		// finishes its move.
		if (!isMoving && HP <= 0) {
			if(!isdead){Dead ();}else{
				if(BM.enemy.Contains(myT)){
					Dead();
				}
			}
		}
	}

	Vector3 randomPos(int i){
		Vector2 pos = Vector2.zero;
		pos.x = Random.Range (-0.5f, 0.5f) * i;
		pos.y = Random.Range (-0.5f, 0.5f) * i;
		return pos;
	}


	IEnumerator move(Monster[] other){


		winFx.SetActive (false);
		myT.DOKill ();
		// The mover first takes the carried damage itself.
		Hit (dmg, 2);

		if (other.Length > 0) {
			winFx.SetActive(true);
			List<Monster> others = other.ToList();	
			myT.DOMove (others [0].transform.position + randomPos (1), 0.5f);
			yield return new WaitForSeconds (0.5f);
			Monster target = others[0];
			others.RemoveAt(0);
			// If monsters remain, the target continues the chain and this monster also restarts
			// with the rest, which halves dmg again. Otherwise the last target just takes the hit.
			if(others.Count > 0){
				target.MoveToOther (others.ToArray(), dmg);
				MoveToOther (others.ToArray (), dmg);
				yield break;
			}else{
				target.Hit (dmg, 2);
			}
		}
		isMoving = false;
	}
}
