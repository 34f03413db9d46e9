using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 win highlight: the mid and inner digit highlights and their
	/// frame.
	/// </summary>
	public class HighlightAB : MonoBehaviour
	{
		public GameObject midHighlight;
		public GameObject innerHighlight;
		public GameObject frame;

		public void Reset ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void StopHighlightAnim ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void PlayHighlightAnim ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
