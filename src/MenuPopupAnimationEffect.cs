/*
 * Holds inspector references to a background panel and an array of popup objects, with no
 * behaviour.
 */
using UnityEngine;

public class MenuPopupAnimationEffect : MonoBehaviour {

	public GameObject go_BGpanel;
	public GameObject[] PouUpobjects;

}
