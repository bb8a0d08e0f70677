using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A spell card of the battle screen: its fade, the used mark and the glow.
/// </summary>
public class Spell : MonoBehaviour
{
	public CanvasGroup cg;
	public GameObject used;
	public Image glows;
}
