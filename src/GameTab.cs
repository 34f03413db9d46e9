/*
 * Holds one lobby tab's game buttons plus its left and right button objects.
 */
using UnityEngine;

public class GameTab : MonoBehaviour {

	public ImageHover[] gameButtons;
	public GameObject leftbutton;
	public GameObject rightbutton;
}
