/*
 * An empty MonoBehaviour; Screens attaches it to the inactive BattleSelect object.
 */
using UnityEngine;

public class popup_battleSelect : MonoBehaviour
{
}
