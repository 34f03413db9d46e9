using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
	public class WindialogSTW : MonoBehaviour {
		[Header("Normal")]
		public Text winTxt;
		public GameObject winDialog1;

		[Space]
		[Header("PowerSPin")]
		public Text winAmout;
		public Text totalWinAmout;
		public GameObject winDialog2;
		public Image powerSpinImage;
		public Sprite[] powerSpinImages;

		/// <summary>
		/// A powerSpin above 1 shows the multiplier dialog. Otherwise the plain dialog is shown.
		/// </summary>
		public void SetWinData(string winChips,int powerSpin){
			if(powerSpin>1){
				winDialog1.SetActive(false);
				winDialog2.SetActive(true);
				// Integer division gives the base win, and "F" adds two decimals. For example,
				// "250" with 2 shows 125.00.
				winAmout.text = (int.Parse(winChips)/powerSpin).ToString("F");
				totalWinAmout.text = int.Parse(winChips).ToString("F");
				// Only multipliers 2 to 5 change the sprite. Any other value keeps the previous
				// one.
				switch(powerSpin){
				case 2:
					powerSpinImage.sprite = powerSpinImages[0];
					break;
				case 3:
					powerSpinImage.sprite = powerSpinImages[1];
					break;
				case 4:
					powerSpinImage.sprite = powerSpinImages[2];
					break;
				case 5:
					powerSpinImage.sprite = powerSpinImages[3];
					break;
				}
			
			}else{
				winDialog1.SetActive(true);
				winDialog2.SetActive(false);
				winTxt.text = int.Parse(winChips).ToString("F");
			}
	
		}

		public void DisableDia(){
			gameObject.SetActive(false);
			// The scale is restored after hiding, so the next showing starts at normal size.
			Resize();
		}

		public void EnableDialog(bool enable)
		{
			gameObject.SetActive(enable);
		}

		public void Resize()
		{
			gameObject.transform.localScale = new Vector3(1f,1f,1f);
		}
	}
}
