using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
	public class InnerWheelSTW : MonoBehaviour {
		GameSpin gameS{
			get{
				return UIManager.Instance.game.GetComponent<GameSpin>();
			}
		}

		/// <summary>
		/// Passes the game's current power-spin value and mode to the WheelSTW two levels up.
		/// </summary>
		void OnXAnimComplete()
		{
			transform.parent.parent.GetComponent<WheelSTW>().ShowPowerModeOnSpin(gameS.powerSpinValue,gameS.powerSpinMode);
		}
	

	}
}
