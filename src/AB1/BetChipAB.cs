using UnityEngine;
using UnityEngine.EventSystems;

namespace AB1
{
	/// <summary>
	/// A selectable chip in the chip tray; a left click makes its value the current stake,
	/// GameAB.curChip. Modelled on ABC2.BetChipAB, bound to AB1.GameAB.
	/// </summary>
	public class BetChipAB : MonoBehaviour, IPointerClickHandler
	{
		public int chips;

		GameAB gameS
		{
			get
			{
				return GetComponentInParent<GameAB>();
			}
		}

		public bool selected { get; set; }

		public void OnPointerClick (PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				SelectChip(chips);
			}
		}

		/// <summary>
		/// Leaves only this chip of GameAB.selectedChip selected. The shared chipHighLight marks it
		/// when GameAB.showChiphighlight is set; otherwise the chip itself stays at 110% scale.
		/// </summary>
		public void SelectChip(int chip)
		{
			AudioManager.Instance.PlayMusic(AudioManager.Music.CHIPS_AB);

			foreach (GameObject obj in gameS.selectedChip)
			{
				obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				if (obj.GetComponent<BetChipAB>())
				{
					obj.GetComponent<BetChipAB>().selected = false;
				}
			}
			if (gameS.showChiphighlight)
			{
				gameS.chipHighLight.SetActive(true);
				gameS.chipHighLight.transform.position = transform.position;
			}
			else
			{
				gameS.chipHighLight.SetActive(false);
				transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			}

			gameS.curChip = chip;
			selected = true;
		}
	}
}
