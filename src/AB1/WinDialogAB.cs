using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 win dialog: the total, andar, bahar and double wins.
	/// </summary>
	public class WinDialogAB : MonoBehaviour
	{
		public void SetWinData (string winChips, string andarWinChips, string baharWinChips, string doubleWinChips)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void EnableDialog (bool enable)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
