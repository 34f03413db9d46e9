using UnityEngine;
using UnityEngine.UI;

namespace AB1
{
	/// <summary>
	/// The win dialog: the total, andar, bahar and double wins. Modelled on TC1.WinDialog.
	/// </summary>
	public class WinDialogAB : MonoBehaviour
	{
		public Text winTxt;
		public Text winAndarTxt;
		public Text winBaharTxt;
		public Text winDoubleTxt;

		public void SetWinData (string winChips, string andarWinChips, string baharWinChips, string doubleWinChips)
		{
			winTxt.text = winChips;
			winAndarTxt.text = andarWinChips;
			winBaharTxt.text = baharWinChips;
			winDoubleTxt.text = doubleWinChips;
		}

		public void EnableDialog (bool enable)
		{
			gameObject.SetActive(enable);
		}
	}
}
