using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 bet slot (andar "A0".."A9", bahar "B0".."B9", double
	/// "00".."99"); its seat is its object name.
	/// </summary>
	public class BetButtonAB : MonoBehaviour
	{
		public enum ButtonSection { ANDAR, BAHAR, DOUBLE }

		public ButtonSection buttonSection;
		public bool redBtn;
		[HideInInspector]
		public string seat;

		public void numberSelection ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void DisableInputField ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void Clear ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void OnUndo (int chipTotal)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void valueUpdates (int chipTotal)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
