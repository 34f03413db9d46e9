/*
 * Pops up a win dialog that scales in over one second while counting its two labels from 0 up to
 * the won amount. After three seconds it scales out and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ABC2{
	public class WinDialogAB : MonoBehaviour {
		public Text winTxt;
		public Text winSingleTxt;

		public void SetWinData(float winChips){
			// Cancelling the pending hide and any running tweens lets a new win restart the
			// pop-in, instead of being shrunk by an earlier call's timer.
			CancelInvoke("DisablePanel");
			LeanTween.cancel(gameObject);
			gameObject.SetActive(true);
			transform.localScale = new Vector3(0,0,0);

			LeanTween.scale(gameObject, new Vector3(1f,1f,1f), 1f);
			LeanTween.value(0f,winChips,1f).setOnUpdate((float v)=>{
				// winTxt shows two decimals, so 12.5 appears as "12.50"; winSingleTxt uses the
				// default float format.
				winTxt.text = v.ToString("F2");
				winSingleTxt.text = (v).ToString();
			});
			Invoke ("DisablePanel" ,3);
		}

		internal void DisablePanel() {
			LeanTween.scale(gameObject, new Vector3(0f, 0f, 0f), 1f).setOnComplete(()=>{
				gameObject.SetActive (false);
			});
		}
	}
}
