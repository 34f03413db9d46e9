using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 row/column group-bet button.
	/// </summary>
	public class GroupBtnAB : MonoBehaviour
	{
		public enum ButtonStateG { ENABLE, DISABLE }

		public void UpdateState (ButtonStateG state)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public static void RefreshInfoUI ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
