using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 chip selector on selectedChip[0].
	/// </summary>
	public class BetChipAB : MonoBehaviour
	{
		public int chips;

		public void SelectChip (int chip)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
