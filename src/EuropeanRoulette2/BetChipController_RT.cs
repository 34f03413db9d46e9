/*
 * Holds the row of bet chips and the chip value currently chosen. Selection goes through each
 * BetChip_RT, which resets every chip here before marking itself selected.
 */
using UnityEngine;
using EuropeanRoulette2;

namespace EuropeanRoulette2{
	public class BetChipController_RT : MonoBehaviour {
		public BetChip_RT[] betChips;

		[Space (15)]
		public int curSelectedChip;

		[Space (10)]
		public bool showHighlight;
		
		void Awake () {
			
		}

		

		public void SetChipHighLightPos(Transform chip){
			
		}

		public void SelectChip(int index){
			betChips[index].SelectChip();
		}

		internal void ResetChips() {
			foreach (BetChip_RT chip in betChips)
			{
				chip.ResetChip();
			}
		}
	}
}
