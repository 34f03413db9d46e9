using UnityEngine;

namespace AB1
{
	/// <summary>
	/// Stands in for the missing AB1 wheel: its centre animation, power mode, win animation and
	/// coins (its rings "midWheel" and "innerWheel" carry SpinWheelnew).
	/// </summary>
	public class WheelAB : MonoBehaviour
	{
		public void Reset ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void CancelTweens ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ShowWinAnim (bool win)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ShowPowerModeOnReset ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ShowPowerModeAfterSpin (int powerSpinValue, bool powerSpinMode)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ShowPowerModeBeforeSpin (int powerSpinValue, bool powerSpinMode)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ScalePowerModeOnSpin (int powerSpinValue, bool powerSpinMode)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void StartCenterWheelRotation (string clip)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void StopCenterWheelRotation (string clip)
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}

		public void ThrowCoins ()
		{
			throw new System.NotImplementedException("Game AB1 (\"DOUBLE CHANCE TIMER (AB1)\", room AB1) plays its rounds from the start");
		}
	}
}
