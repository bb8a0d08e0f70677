using System;
using UnityEngine;
using Xunit;

public class CircleTests
{
	static CircleManager Open(int storedExp = 0, int type = 0)
	{
		Screens.Open("circle", () =>
		{
			GameManager.Instance.MySpell_Exp[0] = storedExp;
			GameManager.Instance.MySpell_Type[0] = type;
		});
		return Play.Find<CircleManager>();
	}

	/// <summary>The front pointer's angle to the zone as it stands now, -180..180.</summary>
	static float Z(CircleManager cm)
	{
		float z = cm.Pointers[0].eulerAngles.z;
		return z > 180 ? z - 360 : z;
	}

	/// <summary>Taps once the front pointer is well inside the zone.</summary>
	static void Hit(CircleManager cm)
	{
		Engine.Step();
		Play.Until(() => !cm.isWait && cm.Pointers.Count > 0 && Math.Abs(Z(cm)) <= cm.limit / 2 && cm.PointerZ == Z(cm));
		cm.TouchDown();
	}

	/// <summary>Taps once the front pointer is outside the zone, then waits for the result.</summary>
	static void Miss(CircleManager cm)
	{
		Engine.Step();
		Play.Until(() => !cm.isWait && cm.Pointers.Count > 0 && Math.Abs(Z(cm)) > cm.limit * 2 && cm.PointerZ == Z(cm));
		cm.TouchDown();
		Play.Until(() => cm.homebtn.activeInHierarchy);
	}

	[Fact]
	public void RoundWithHitsThenFailCreditsExpWithLevelUp()
	{
		CircleManager cm = Open(storedExp: 90);
		for (int i = 0; i < 12; i++)
			Hit(cm);
		// Ten hits of 1 reach Fire's first level step, which adds one EXP per hit after it.
		Assert.Equal(14, cm.EXP);
		Engine.Step();
		Assert.Equal("14", cm.ScoreLabel.text);
		ParticleSystem third = cm.magicOrigin[0].particleList[2];
		Assert.True(third.gameObject.activeInHierarchy);
		Assert.Equal(1 + 5 + 3 * 0.5f, third.rateOverTime.constant);

		Miss(cm);
		GameManager gm = GameManager.Instance;
		Assert.True(cm.End.activeSelf);
		Assert.Equal("TOP 14", cm.topScore.text);
		Assert.Equal(14, gm.TopExp);
		// 90 stored + 14 against level 1's need of 100: level 2 with 4 left.
		Assert.Equal(2, gm.MySpell_Lv[0]);
		Assert.Equal(4, gm.MySpell_Exp[0]);
		Assert.Equal("Lv.2", cm.lvLabel.text);
		Assert.Equal("4/150", cm.explabel.text);
	}

	[Fact]
	public void SeveralLevelUpsCarryTheRemainder()
	{
		CircleManager cm = Open(storedExp: 260);
		Miss(cm);
		// 260 - 100 (level 1) - 150 (level 2) = 10 at level 3.
		Assert.Equal(3, GameManager.Instance.MySpell_Lv[0]);
		Assert.Equal(10, GameManager.Instance.MySpell_Exp[0]);
		Assert.Equal("10/200", cm.explabel.text);
	}

	[Fact]
	public void AdBonusIsCreditedOnce()
	{
		CircleManager cm = Open();
		for (int i = 0; i < 3; i++)
			Hit(cm);
		Miss(cm);
		int multiplier = int.Parse(cm.adsbonus.text.Substring(1));
		Assert.InRange(multiplier, 3, 5);
		Assert.Equal("+" + multiplier * 3 + "EXP", cm.adsbonusEXP.text);
		Assert.True(cm.adsbtn.activeSelf);

		cm.ShowAds();
		Play.Until(() => cm.homebtn.activeInHierarchy);
		cm.ShowAds();
		Play.Frames(200);
		Assert.Equal(3 + multiplier * 3, GameManager.Instance.MySpell_Exp[0]);
		Assert.False(cm.adsbtn.activeSelf);
	}

	[Fact]
	public void PointerPassingTheZoneFailsTheRound()
	{
		CircleManager cm = Open();
		Hit(cm);
		Play.Until(() => cm.homebtn.activeInHierarchy);
		Assert.True(cm.isWait);
		Assert.Equal(1, GameManager.Instance.MySpell_Exp[0]);
		Assert.Empty(cm.Pointers);
	}

	[Fact]
	public void AllFiveSpellsShowAllFiveBackgrounds()
	{
		CircleManager cm = Open(type: 5);
		foreach (GameObject bg in cm.SpellBG)
			Assert.True(bg.activeSelf);
	}

	[Fact]
	public void OptimizeCutsALayerOnTheFirstCall()
	{
		ParticleSystem layer = Open().magicOrigin[4].particleList[9];
		layer.GetComponent<ParticleIncrease>().Optimize();
		Assert.Equal(1, layer.main.maxParticles);
		Assert.Equal(1, layer.emission.rateOverTime.constant);
	}

	[Fact]
	public void EachEffectLayerGrowsFromItsBandStart()
	{
		CircleManager cm = Open(type: 5);
		// Fire, Ice, Lightning and Dark each light a last layer past 80 (Ice past 85).
		int[] element = { 0, 1, 3, 4 };
		int[] layer = { 6, 12, 5, 13 };
		for (int i = 0; i < 4; i++)
		{
			Magic magic = cm.magicOrigin[element[i]];
			magic.OnOwnScoreChange(85);
			ParticleSystem top = magic.particleList[layer[i]];
			Assert.True(top.gameObject.activeSelf);
			// Scene values: rate 1 + 5 + 0.5 per point past the band start.
			Assert.Equal(element[i] == 1 ? 6 : 8.5f, top.rateOverTime.constant);
		}
	}
}
