/*
 * Drives the battle screen by opening it with a setup callback that seeds GameManager's stage and
 * first spell slot (type, level 30) and can replace one entry of the stage's monster mix, then
 * finding its BattleManager. Fire imitates a player dragging a card upward and steps the engine
 * once per pointer move. Each test then advances frames with Play.Until or Play.Frames and checks
 * kills, monster HP, panels, soul count and stored records. Play.Until fails the test after 3000
 * steps, so each awaited condition must come true within that.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	static BattleManager Open(int stage = 1, int type = 0, MonType spawn = null)
	{
		Screens.Open("battle", () =>
		{
			GameManager gm = GameManager.Instance;
			gm.stage = stage;
			gm.MySpell_Type[0] = type;
			gm.MySpell_Lv[0] = 30;
			// The override goes into slot stage % 10. Stage 1 writes slot 1, and stage 25 writes
			// slot 5. The tests rely on it shaping the first wave.
			if (spawn != null)
				Play.Find<BattleManager>().StageMon[stage % 10] = spawn;
		});
		// The lookup happens after Screens.Open has returned, so the callback's settings are
		// already in place.
		return Play.Find<BattleManager>();
	}

	/// <summary>Grabs the card below the fire line at world x and drags it up over the line.</summary>
	static void Fire(BattleManager bm, int card, float x)
	{
		// World x maps linearly onto screen x, with 18 world units spanning 1280 pixels around
		// 360. For example, x = 0 gives 360 and x = 2 gives about 502.2.
		float screenX = 360 + x * 1280 / 18f;
		Input.mousePosition = new Vector3(screenX, 150);
		// The card is grabbed with the pointer still at y 150. The loop then raises it to 260 one
		// step at a time, so each move is seen on its own frame.
		bm.SpellGrap(card);
		foreach (int y in new[] { 150, 170, 200, 230, 260 })
		{
			Input.mousePosition = new Vector3(screenX, y);
			Engine.Step();
		}
	}

	static Monster Mon(BattleManager bm, int i) { return bm.enemy[i].GetComponent<Monster>(); }

	[Fact]
	public void FiredCardKillsTheStageAndTheNextOpens()
	{
		// Stage 1 with a single Middle monster, which the test expects to start at 2 HP.
		BattleManager bm = Open(spawn: new MonType { Middle = 1 });
		Assert.Equal("1", bm.stageLabel.text);
		Assert.True(bm.Cards[0].activeSelf);
		Assert.False(bm.Cards[1].activeSelf);
		Monster mon = Mon(bm, 0);
		Assert.Equal(2, mon.HP);

		Fire(bm, 0, mon.transform.position.x);
		Assert.True(bm.isUsed[0]);
		Assert.True(bm.Cards[0].GetComponent<Spell>().used.activeSelf);
		Play.Until(() => bm.kill == 1);
		Assert.Contains(bm.hudpool.ObjectList, h => h.GetComponent<UnityEngine.UI.Text>().text == "-33");
		Play.Until(() => GameManager.Instance.Soul == 1);
		Assert.Equal("1", bm.soulLabel.text);

		// The test waits for both the stage change and the new wave to spawn. Only then has the
		// used flag been reset and the wave size become the sum of slot 2's three counts.
		Play.Until(() => GameManager.Instance.stage == 2 && bm.enemy.Count > 0);
		Assert.False(bm.isUsed[0]);
		Assert.Equal(bm.StageMon[2].Big + bm.StageMon[2].Middle + bm.StageMon[2].Small, bm.enemy.Count);
	}

	[Fact]
	public void MonsterHpFollowsStageAndSize()
	{
		BattleManager bm = Open(stage: 25, spawn: new MonType { Big = 1, Middle = 1, Small = 1 });
		// At stage 25 the sizes go Big, Middle, Small. 126 and 42 are 9 and 3 times the Small
		// value of 14.
		Assert.Equal(new[] { 126, 42, 14 }, bm.enemy.Select(t => t.GetComponent<Monster>().HP));

		// Past 100 the count and Big share follow the stage: 17 at stage 105, the first 2 Big.
		bm = Open(stage: 105);
		Assert.Equal(17, bm.enemy.Count);
		Assert.Equal(2, bm.enemy.Count(t => t.GetComponent<Monster>().Size == MonSize.Big));
		Assert.All(bm.enemy, t => Assert.Equal(2060 * 6, t.GetComponent<Monster>().HP));
	}

	[Fact]
	public void AllCardsUsedWithMonstersLeftIsGameOverOnceTheBoltsAreGone()
	{
		BattleManager bm = Open(spawn: new MonType { Middle = 1 });
		float x = Mon(bm, 0).transform.position.x;
		// The card is aimed 3 world units to the side of the monster, toward x = 0, so the single
		// bolt misses.
		Fire(bm, 0, x > 0 ? x - 3 : x + 3);
		Assert.Single(bm.OnBolts);
		Assert.False(bm.overPanel.activeSelf);

		// The game-over panel is expected only after the bolt has left, not when the last card is
		// spent.
		Play.Until(() => bm.overPanel.activeSelf);
		Assert.Empty(bm.OnBolts);
		Assert.Equal("0 Kill", bm.overKill.text);
		Assert.Equal("0", bm.BestStage.text);
		Assert.Equal(1, GameManager.Instance.TopStage);
		Assert.Equal(1, Social.best["stage"]);
		// BestStage first reads 0 and only shows the recorded 1 some frames later.
		Play.Frames(120);
		Assert.Equal("1", bm.BestStage.text);
	}

	[Fact]
	public void CancelBelowTheLineLeavesTheCardFree()
	{
		BattleManager bm = Open();
		// At x = 360 and y 150 the pointer sits below the line at world x 0, and it is released
		// there on the next step.
		Input.mousePosition = new Vector3(360, 150);
		bm.SpellGrap(0);
		Engine.Step();
		Assert.Single(bm.OnBolts);
		Input.buttonUp = true;
		Engine.Step();
		Assert.False(bm.isUsed[0]);
		Assert.Empty(bm.OnBolts);
		Assert.Equal(1, bm.Cards[0].GetComponent<Spell>().cg.alpha);
		// Waiting 300 frames shows that an unused card does not lead to game over.
		Play.Frames(300);
		Assert.False(bm.overPanel.activeSelf);
	}

	[Fact]
	public void LightningStrikesThreeAndWindHandsTheHitOn()
	{
		// Each type gets a fresh battle with four Big monsters at fixed spots. Both types are
		// expected to kill three from a shot at x 0 and leave the one at (-4.5, 8) with 6 HP.
		foreach (int type in new[] { 3, 2 })
		{
			BattleManager bm = Open(type: type, spawn: new MonType { Big = 4 });
			Vector3[] at = { new Vector3(0, 2), new Vector3(3, 4), new Vector3(-3, 6), new Vector3(-4.5f, 8) };
			for (int i = 0; i < 4; i++)
				bm.enemy[i].position = at[i];
			Monster last = Mon(bm, 3);
			Fire(bm, 0, 0);
			Play.Frames(120);
			Assert.Equal(3, bm.kill);
			Assert.Equal(6, last.HP);
		}
	}

	[Fact]
	public void LastBossStageEndsTheGameAndHomeLoadsFirst()
	{
		BattleManager bm = Open(stage: 111);
		Assert.True(bm.lastboss.activeSelf);
		Assert.Equal(6, bm.enemy.Count);
		// The loop walks a copy, so it does not depend on bm.enemy staying unchanged while
		// monsters are hit.
		foreach (Transform t in bm.enemy.ToArray())
			t.GetComponent<Monster>().Hit(1000000, 0);
		Play.Until(() => bm.EndPanel.activeSelf);
		Assert.Equal(111, GameManager.Instance.TopStage);
		Assert.Equal(111, Social.best["stage"]);
		Play.Frames(200);
		Assert.Equal(1, bm.endcg.alpha);
		Assert.Equal(111, GameManager.Instance.stage);

		// The scene is still unloaded 30 frames after goFirst and is "first" by 70 frames.
		bm.goFirst();
		Play.Frames(30);
		Assert.Null(UnityEngine.SceneManagement.SceneManager.loadedScene);
		Play.Frames(40);
		Assert.Equal("first", UnityEngine.SceneManagement.SceneManager.loadedScene);
	}

	[Fact]
	public void SoulAdBonusIsCreditedOnce()
	{
		BattleManager bm = Open(spawn: new MonType { Small = 1 });
		Mon(bm, 0).Hit(100, 0);
		Play.Until(() => GameManager.Instance.Soul == 1);
		Assert.True(bm.AdsBtn.activeSelf);
		// The second ShowAds after 40 frames must add nothing: Soul ends at the kill's 1 plus a
		// single bonus of 3.
		bm.ShowAds();
		Play.Frames(40);
		bm.ShowAds();
		Play.Frames(40);
		Assert.Equal(1 + 3, GameManager.Instance.Soul);
		Assert.False(bm.AdsBtn.activeSelf);
	}
}
