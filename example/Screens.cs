/*
 * Builds each playable screen in code, wiring the public fields the game's components read. Open
 * resets the engine, creates the GameManager object, builds the named screen under an inactive
 * root, runs the caller's action and only then activates the root, so whatever runs on activation
 * sees the script's frame-0 edits. Small helpers create named children (Obj, Add, Label, Button)
 * and placeholder sprites (Blank), and Set runs an initializer on a new component while returning
 * it, so fields are filled in one expression. Battle's pools get factory lambdas that build a
 * fresh Monster, bolt, soul or hud object each time they are called.
 */
using System;
using System.Collections.Generic;
using EZObjectPools;
using Percent;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of opening a screen: makes the GameManager and ThirdpartyManager, then
/// builds the screen's objects with their fields wired as its scene holds them, blank art.
/// </summary>
public static class Screens
{
	/// <summary>
	/// These names also feed the usage line in Program; "splash" is the only one without its own
	/// builder and falls to the default branch.
	/// </summary>
	public static readonly string[] Names = { "circle", "battle", "store", "splash" };

	/// <summary>Builds the screen inactive, lets before adjust it (the script's frame 0), then shows it.</summary>
	public static GameObject Open(string screen, Action before = null)
	{
		// An unknown name throws before Engine.Reset, so nothing is cleared or built.
		if (Array.IndexOf(Names, screen) < 0)
			throw new ArgumentException("no screen " + screen + "; one of " + string.Join(", ", Names));
		Engine.Reset(1);
		// The managers are made before the screen's objects, so they already exist when the root
		// becomes active.
		Managers();
		GameObject root = new GameObject(screen);
		// Children built below inherit the inactive root, which is why Find still sees them while
		// Press cannot yet.
		root.SetActive(false);
		switch (screen)
		{
			case "circle": Circle(root.transform); break;
			case "battle": Battle(root.transform); break;
			case "store": Store(root.transform); break;
			// The default branch covers "splash": the root gets a loadscene with sceneName "first"
			// and time 2.
			default: root.AddComponent<loadscene>().Set(s => { s.sceneName = "first"; s.time = 2; }); break;
		}
		// The action runs with the screen built but inactive, the moment when Program's frame-0
		// lines run.
		before?.Invoke();
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// Runs fields on t and returns t itself, so AddComponent&lt;T&gt;().Set(...) still yields the
	/// component.
	/// </summary>
	static T Set<T>(this T t, Action<T> fields) { fields(t); return t; }

	/// <summary>
	/// A null parent makes a top-level object, as Monster and Bolt do; those are not under the
	/// screen root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, Transform parent) { return Add<Text>(name, parent); }

	/// <summary>
	/// Button only adds ButtonTransition2; labels and handlers are added by the caller where
	/// needed.
	/// </summary>
	static GameObject Button(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<ButtonTransition2>();
		return go;
	}

	/// <summary>
	/// Blank("enemy", 3) gives three sprites named enemy0, enemy1 and enemy2.
	/// </summary>
	static Sprite[] Blank(string name, int n)
	{
		Sprite[] sprites = new Sprite[n];
		for (int i = 0; i < n; i++)
			sprites[i] = new Sprite { name = name + i };
		return sprites;
	}

	static void Managers()
	{
		// The object stays inactive until both managers are added and GameManager's fields are
		// set.
		GameObject go = new GameObject("GameManager");
		go.SetActive(false);
		Color[] colors = new Color[16];
		for (int i = 0; i < 16; i++)
			colors[i] = new Color(i / 15f, 1 - i / 15f, (i % 5) / 4f);
		go.AddComponent<GameManager>().Set(g =>
		{
			// One spell of type 0 at level 1 with 0 exp; the three lists have the same length.
			g.MySpell_Lv = new List<int> { 1 };
			g.MySpell_Type = new List<int> { 0 };
			g.MySpell_Exp = new List<int> { 0 };
			g.SpellColor = colors;
			g.enemysprite = Blank("enemy", 3);
			g.enemyBosssprite = Blank("boss", 2);
			g.audioSource = go.AddComponent<AudioSource>();
			g.checkClip = new AudioClip { name = "check" };
			g.restClip = new AudioClip { name = "rest" };
			g.failClip = new AudioClip { name = "fail" };
			g.lvupClip = new AudioClip { name = "lvup" };
		});
		go.AddComponent<ThirdpartyManager>();
		go.SetActive(true);
	}

	/// <summary>
	/// The element index 0 to 4 is shared by the Circle magic objects, Bolt.element and Battle's
	/// magic pools, all built in this order.
	/// </summary>
	static readonly string[] elements = { "Fire", "Ice", "Wind", "Lightning", "Dark" };
	/// <summary>
	/// Particle children per element, by index: Fire 7, Ice 13, Wind 6, Lightning 6, Dark 14.
	/// </summary>
	static readonly int[] particleCounts = { 7, 13, 6, 6, 14 };

	static void Circle(Transform root)
	{
		// The CircleManager sits on the screen root itself.
		CircleManager cm = root.gameObject.AddComponent<CircleManager>();
		cm.Circle = Obj("Circle", root).transform;
		cm.circleImg = cm.Circle.gameObject.AddComponent<SpriteRenderer>();
		cm.Circle2 = Obj("Circle2", root).transform;
		cm.circleImgIn = cm.Circle2.gameObject.AddComponent<SpriteRenderer>();
		cm.color1 = Color.white;
		cm.color2 = new Color(1, 0.9f, 0.3f);
		cm.color3 = Color.red;
		cm.speed = 2.5f;
		cm.limit = 12;
		cm.pointerOrigin = new Transform[6];
		for (int i = 0; i < cm.pointerOrigin.Length; i++)
		{
			cm.pointerOrigin[i] = Obj("Pointer" + i, cm.Circle).transform;
			// Each of the six pointers under Circle gets a "ball0" child placed 2.5 units up in
			// its local space.
			Obj("ball0", cm.pointerOrigin[i]).transform.localPosition = new Vector3(0, 2.5f);
		}
		cm.ScoreLabel = Label("ScoreLabel", root);
		cm.Combo = Label("Combo", root);
		cm.effect1 = Obj("HitEffect", root);
		cm.bgs = Obj("Background", root);
		cm.SpellBG = new GameObject[5];
		for (int i = 0; i < cm.SpellBG.Length; i++)
			cm.SpellBG[i] = Obj("SpellBG" + i, cm.bgs.transform);
		cm.over100fx = Obj("Over100", root);
		cm.over100fxPS = cm.over100fx.AddComponent<ParticleSystem>();
		cm.magicOrigin = new Magic[5];
		for (int e = 0; e < 5; e++)
		{
			GameObject m = Obj(elements[e], root);
			// The cast at Lightning gives the nested conditional the common type Magic; e picks
			// the subclass in elements order.
			Magic magic = e == 0 ? m.AddComponent<Fire>() : e == 1 ? m.AddComponent<Ice>() : e == 2 ? m.AddComponent<Wind>() : e == 3 ? (Magic)m.AddComponent<Lightning>() : m.AddComponent<Dark>();
			magic.particleList = new List<ParticleSystem>();
			for (int i = 0; i < particleCounts[e]; i++)
			{
				ParticleSystem ps = Add<ParticleSystem>(elements[e] + "FX" + i, m.transform);
				// Every particle child gets its own ParticleIncrease listing rate and start size,
				// with startValue 5, one float 0.5 and no ints.
				ps.gameObject.AddComponent<ParticleIncrease>().Set(p =>
				{
					p.ownParticleSystem = ps;
					p.ownParticleIncreaseType = new[] { ParticleIncreaseType.eRateOverTime, ParticleIncreaseType.eStartSize };
					p.startValue = 5;
					p.floatValue = new[] { 0.5f };
					p.intValue = new int[0];
				});
				magic.particleList.Add(ps);
			}
			cm.magicOrigin[e] = magic;
		}
		// Hand and Blur are children of the UIManager's own "Character" object.
		cm.UM = Add<UIManager>("Character", root).Set(u =>
		{
			u.hand = Obj("Hand", u.transform).transform;
			u.blur = Obj("Blur", u.transform);
		});
		cm.End = Obj("End", root);
		Transform end = cm.End.transform;
		cm.adsbonus = Label("AdsBonus", end);
		cm.adsbonusEXP = Label("AdsBonusEXP", end);
		cm.topScore = Label("TopScore", end);
		cm.expgage = Add<Image>("ExpGage", end);
		cm.lvLabel = Label("LvLabel", end);
		cm.explabel = Label("ExpLabel", end);
		cm.homebtn = Button("HomeButton", end);
		cm.adsbtn = Button("AdsButton", end);
		cm.up50anel = Obj("Up50Panel", end);
		// The fusion circle is not stored in any CircleManager field, so a script reaches it only
		// by type name; its six backgrounds and six inner objects start inactive.
		Add<fusionEffectcircle>("FusionCircle", root).Set(f =>
		{
			f.cg = f.gameObject.AddComponent<CanvasGroup>();
			f.bgs = new GameObject[6];
			f.ins = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				f.bgs[i] = Add<Image>("FusionBG" + i, f.transform, false).gameObject;
				f.ins[i] = Obj("FusionIn" + i, f.transform, false);
			}
		});
	}

	/// <summary>
	/// The template is called whenever the pool wants an object, so each call builds a new one.
	/// </summary>
	static EZObjectPool Pool(string name, Transform root, Func<GameObject> template)
	{
		return Add<EZObjectPool>(name, root).Set(p => p.Template = template);
	}

	/// <summary>
	/// Monsters are top-level with a CircleCollider2D, so they sit outside the screen root and Dump
	/// prints their position.
	/// </summary>
	static Monster Monster(string name, bool lastBoss, bool active)
	{
		GameObject go = Obj(name, null, active);
		go.AddComponent<CircleCollider2D>();
		Monster m = go.AddComponent<Monster>();
		m.LastBoss = lastBoss;
		m.imgobj = Obj("Img", go.transform).transform;
		m.spriteObj = Obj("Sprite", m.imgobj);
		m.sprite = m.spriteObj.AddComponent<SpriteRenderer>();
		m.hpbar = Obj("HpBar", go.transform);
		m.gage = Obj("Gage", m.hpbar.transform).transform;
		m.winFx = Obj("WinFx", go.transform);
		m.killfx = Obj("KillFx", go.transform);
		m.Deadfx = Obj("DeadFx", go.transform);
		m.bornfx = Obj("BornFx", go.transform);
		return m;
	}

	static GameObject Bolt(int element)
	{
		GameObject go = Obj(elements[element] + "Bolt", null, false);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>().radius = 0.3f;
		Bolt bolt = go.AddComponent<Bolt>();
		bolt.element = element;
		// Index 3 is Lightning in elements; only that bolt gets a lightningEffect with a
		// LineRenderer and three strike points.
		if (element == 3)
		{
			lightningEffect fx = Add<lightningEffect>("LightningFx", go.transform, false);
			fx.Line = fx.gameObject.AddComponent<LineRenderer>();
			fx.fxT = new Transform[3];
			for (int i = 0; i < 3; i++)
				fx.fxT[i] = Obj("Strike" + i, fx.transform).transform;
			bolt.lightning = fx;
		}
		return go;
	}

	static void Battle(Transform root)
	{
		Camera camera = Add<Camera>("Camera", root);
		// With the 720 by 1280 pixel camera, one pixel is 18 / 1280 = 0.0140625 units, so a mouse
		// at (360, 640) maps to world (0, 1.5).
		camera.orthographicSize = 9;
		camera.transform.position = new Vector3(0, 1.5f, -10);
		BattleManager bm = root.gameObject.AddComponent<BattleManager>();
		bm.soulLabel = Label("SoulLabel", root);
		bm.soulTarget = bm.soulLabel.transform;
		bm.soulTarget.position = new Vector3(3.5f, 9.5f);
		bm.Label = Add<TextMesh>("StageText", root);
		bm.Cards = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			GameObject card = Button("Card" + i, root);
			card.AddComponent<Spell>().Set(s =>
			{
				s.cg = card.AddComponent<CanvasGroup>();
				s.used = Obj("Used", card.transform);
				s.glows = Add<Image>("Glow", card.transform);
			});
			bm.Cards.Add(card);
		}
		// Sized from Cards after the loop, so it has one flag per card, five here.
		bm.isUsed = new bool[bm.Cards.Count];
		bm.soulPool = Pool("SoulPool", root, () => Add<BattleSoul>("Soul", null, false).gameObject);
		bm.hudpool = Pool("HudPool", root, () => Add<Text>("Hud", null, false).gameObject);
		bm.MonPool = Pool("MonPool", root, () => Monster("Monster", false, false).gameObject);
		bm.magicPools = new EZObjectPool[5];
		for (int e = 0; e < 5; e++)
		{
			// Copies e because all lambdas of a for loop share its one variable; capturing e would
			// leave every pool calling Bolt(5), past the end of elements.
			int element = e;
			bm.magicPools[e] = Pool(elements[e] + "Pool", root, () => Bolt(element));
		}
		// The last boss is built once, inactive and top-level, with LastBoss set, apart from
		// MonPool's monsters.
		bm.lastboss = Monster("LastBoss", true, false).gameObject;
		bm.dmgcolor = new[] { Color.red, new Color(0.4f, 0.8f, 1), new Color(0.5f, 1, 0.5f), new Color(1, 1, 0.3f), new Color(0.6f, 0.2f, 0.8f) };
		bm.StageMon = new MonType[10];
		// StageMon[i] has Big i / 4, Middle 1 + i / 3, Small 1 + i % 3: i = 0 gives 0, 1, 1; i = 5
		// gives 1, 2, 3; i = 9 gives 2, 4, 1.
		for (int i = 0; i < 10; i++)
			bm.StageMon[i] = new MonType { Big = i / 4, Middle = 1 + i / 3, Small = 1 + i % 3 };
		bm.stagebg1 = Add<SpriteRenderer>("StageBanner", root);
		bm.stageLabel = Add<TextMesh>("StageBannerText", root);
		bm.gage1 = Add<SpriteRenderer>("StageGage1", root);
		bm.gage2 = Add<SpriteRenderer>("StageGage2", root);
		bm.gaget = Obj("StageGageMarker", root).transform;
		// Ending, Fade, GameOver and BattleSelect start inactive; the stage banner, gauges and
		// AdsButton start shown.
		bm.EndPanel = Obj("Ending", root, false);
		bm.endcg = bm.EndPanel.AddComponent<CanvasGroup>();
		bm.AdsBtn = Button("AdsButton", root);
		bm.fadeobj = Obj("Fade", root, false);
		bm.fadeimg = bm.fadeobj.AddComponent<Image>();
		bm.overPanel = Obj("GameOver", root, false);
		Transform over = bm.overPanel.transform;
		bm.overcg = over.gameObject.AddComponent<CanvasGroup>();
		bm.overStage = Label("OverStage", over);
		bm.overKill = Label("OverKill", over);
		bm.overSoul = Label("OverSoul", over);
		bm.overbonusSoul = Label("OverBonusSoul", over);
		bm.BestStage = Label("BestStage", over);
		bm.bs = Add<popup_battleSelect>("BattleSelect", root, false);
	}

	static void Store(Transform root)
	{
		IapManager iap = root.gameObject.AddComponent<IapManager>();
		string[] ids = { "gem_small", "gem_large" };
		iap.IapProducts = new IapManager.IapItem[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			string id = ids[i];
			BoolEvent granted = new BoolEvent();
			// Each product's completion event logs its own id with the bool it receives; id is
			// declared per iteration, so each listener keeps its product.
			granted.AddListener(ok => Debug.Log("granted " + id + ": " + ok));
			iap.IapProducts[i] = new IapManager.IapItem { id = id, productType = ProductType.Consumable, onPurchaseProcessComplete = granted };
		}
		// The failure event gets no listener here.
		iap.OnPurchaseFail = new BoolEvent();
		// The loading label starts inactive, and its Text is the component iap.label points to.
		iap.loadingLabel = Obj("Loading", root, false);
		iap.label = iap.loadingLabel.AddComponent<Text>();
	}
}
