using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress and the shared art and sounds, kept across screens. MySpell_Lv,
/// MySpell_Type and MySpell_Exp hold one entry per owned spell.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public int stage = 1;
	public int TopStage;
	public int TopExp;
	public List<int> MySpell_Lv = new List<int>();
	public List<int> MySpell_Type = new List<int>();
	public List<int> MySpell_Exp = new List<int>();
	public int SeletedSpell;
	public bool isPlaying;
	public Sprite[] enemysprite;
	public Sprite[] enemyBosssprite;
	public Color[] SpellColor;

	public AudioSource audioSource;
	public AudioClip checkClip;
	public AudioClip restClip;
	public AudioClip failClip;
	public AudioClip lvupClip;

	public int Soul { get; private set; }

	void Awake(){
		Instance = this;
	}

	public void AddSoul(int n){
		Soul += n;
	}

	public void CheckSound(){
		audioSource.PlayOneShot (checkClip);
	}
	public void RestSound(){
		audioSource.PlayOneShot (restClip);
	}
	public void failSound(){
		audioSource.PlayOneShot (failClip);
	}
	public void lvupSound(){
		audioSource.PlayOneShot (lvupClip);
	}

	/// <summary>
	/// The EXP that level lv needs to rise: 50 more per level, so level 1 needs 100.
	/// </summary>
	public int LvExpToUp(int lv){
		return (lv + 1) * 50;
	}

	public float expfloat(int spell){
		return (float)MySpell_Exp [spell] / LvExpToUp (MySpell_Lv [spell]);
	}
}
