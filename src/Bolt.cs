using System.Linq;
using UnityEngine;

/// <summary>
/// A spell's bolt, moved by its Rigidbody2D. element: 0 fire, 1 ice, 2 wind, 3 lightning, 4 dark.
/// It passes through monsters and acts on each living one it enters.
/// </summary>
public class Bolt : MonoBehaviour
{
	public int damage;
	public int element;
	public lightningEffect lightning;
	BattleManager BM;

	void Awake(){
		BM = FindObjectOfType<BattleManager> ();
	}

	void OnEnable(){
		BM.OnBolts.Add (gameObject);
		if (lightning != null) {
			lightning.gameObject.SetActive (false);
		}
	}

	void OnDisable(){
		BM.OnBolts.Remove (gameObject);
	}

	public void init(int dmg){
		damage = dmg;
	}

	void Update(){
		Vector3 view = Camera.main.WorldToViewportPoint (transform.position);
		if (view.x < 0 || view.x > 1 || view.y < 0 || view.y > 1) {
			gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		Monster mon = other.GetComponent<Monster> ();
		if (mon == null || !BM.enemy.Contains (mon.transform)) {
			return;
		}
		switch (element) {
		case 2:
			// Wind hands the hit on to the two living enemies nearest the one it entered.
			Monster[] nearest = BM.enemy.Where (t => t != mon.transform)
				.OrderBy (t => Vector2.Distance (t.position, mon.transform.position))
				.Take (2).Select (t => t.GetComponent<Monster> ()).ToArray ();
			mon.MoveToOther (nearest, damage);
			break;
		case 3:
			// The chain strikes from here afresh on each enemy entered.
			lightning.gameObject.SetActive (false);
			lightning.gameObject.SetActive (true);
			break;
		default:
			mon.Hit (damage, element);
			break;
		}
	}
}
