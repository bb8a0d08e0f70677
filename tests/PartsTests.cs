/*
 * Exercises three UI pieces. A pressed card button shrinks into 0.85 to 0.99 of full size after 8
 * frames and is back at full size 20 frames later, and re-enabling it resets its scale. The fusion
 * circle's init(7) lights pairs 0 and 2 in SpellColor[7] at alpha 0.5, while init(16) lights
 * nothing. The splash screen loads "first" between frames 119 and 121.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	[Fact]
	public void PressedButtonShrinksAndSpringsBack()
	{
		Screens.Open("battle");
		Transform card = Play.Find<BattleManager>().Cards[0].transform;
		Engine.Step(() => Program.Press("Card0"));
		Play.Frames(8);
		Assert.InRange(card.localScale.x, 0.85f, 0.99f);
		Play.Frames(20);
		Assert.Equal(Vector3.one, card.localScale);

		// A button shown again starts at full size.
		card.localScale = Vector3.one * 0.9f;
		card.gameObject.SetActive(false);
		card.gameObject.SetActive(true);
		Assert.Equal(Vector3.one, card.localScale);
	}

	[Fact]
	public void FusionCircleLightsThePairInItsColour()
	{
		Screens.Open("circle");
		fusionEffectcircle fusion = Play.Find<fusionEffectcircle>();
		Program.Click("fusionEffectcircle.init", 7);
		Assert.Equal(new[] { 0, 2 }, Enumerable.Range(0, 6).Where(i => fusion.bgs[i].activeSelf && fusion.ins[i].activeSelf));
		Assert.Equal(GameManager.Instance.SpellColor[7], fusion.bgs[2].GetComponent<Image>().color);
		Assert.Equal(0.5f, fusion.cg.alpha);

		fusion.init(16);
		Assert.DoesNotContain(fusion.bgs.Concat(fusion.ins), go => go.activeSelf);
	}

	[Fact]
	public void SplashLoadsItsSceneAfterItsDelay()
	{
		Screens.Open("splash");
		Play.Frames(119);
		Assert.Null(SceneManager.loadedScene);
		Play.Frames(2);
		Assert.Equal("first", SceneManager.loadedScene);
	}
}
