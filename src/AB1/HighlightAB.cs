using UnityEngine;
using UnityEngine.UI;

namespace AB1
{
	/// <summary>
	/// The win highlight: the mid and inner digit highlights and their frame; it drives the centre
	/// wheel animator between its win clip and its idle clip. Modelled on DC1.HighLightDC.
	/// </summary>
	public class HighlightAB : MonoBehaviour
	{
		public GameObject midHighlight;
		public GameObject innerHighlight;
		public GameObject frame;

		GameAB gameS
		{
			get
			{
				return GetComponentInParent<GameAB>();
			}
		}

		public void Reset ()
		{
			midHighlight.SetActive(false);
			midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
			innerHighlight.SetActive(false);
			innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;

			frame.SetActive(false);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Idle clip of the centre wheel: "DoubleChance" until its first spin, then
		/// "centreWheelAnim".
		/// </summary>
		public void StopHighlightAnim ()
		{
			WheelAB wheel = gameS.wheel.GetComponent<WheelAB>();
			Animator animator = wheel.centerWheel.GetComponent<Animator>();
			animator.speed = 1;
			if (!wheel.firstRun)
				animator.CrossFade("centreWheelAnim", 0);
			else
				animator.CrossFade("DoubleChance", 0);
		}

		public void PlayHighlightAnim ()
		{
			Animator animator = gameS.wheel.GetComponent<WheelAB>().centerWheel.GetComponent<Animator>();
			animator.speed = 1;
			animator.CrossFade("WinAnim", 0);
			GetComponent<Animator>().CrossFade("HighLightAnim", 0);
		}
	}
}
