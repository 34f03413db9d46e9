/*
 * Makes a chip respond to hover and left-click. Hovering enlarges the chip and may show its
 * highlight. Clicking selects it: every chip is reset through the parent GameR's controller, then
 * this chip is marked selected and its value is recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace EuropeanRoulette2{
	public class BetChip_RT : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler  {
		public int chips;
		public Transform dummyChipHighliht;

		/// <summary>
		/// This is looked up on every access, so the chip must sit under a GameR in the hierarchy.
		/// </summary>
		GameR gameS{get{return GetComponentInParent<GameR>();}}

		public bool isSelected{get;set;}

		void Update () {
			
		}

		public void OnPointerEnter(PointerEventData eventData){
			if(!isSelected){
				// A selected chip keeps its enlarged look, so hover and exit act only on
				// unselected chips.
				transform.localScale = new Vector3(1.2f,1.2f,1.2f);
				dummyChipHighliht.gameObject.SetActive(gameS.betChipsController.showHighlight);				
			}
		}

		public void OnPointerClick(PointerEventData eventData){
			if(eventData.button == PointerEventData.InputButton.Left){
				SelectChip();	
			}
		}

		public void OnPointerExit(PointerEventData eventData){
			if(!isSelected){
				transform.localScale = new Vector3(1,1,1);
				if(dummyChipHighliht){
					dummyChipHighliht.gameObject.SetActive(false);				
				}
			}
		}

		public void SelectChip(){
			gameS.PlayMusic(GameUtil.Music.CHIPS);


			for(int i = 0 ; i < gameS.betChipsController.betChips.Length; i++){
				// ResetChips also clears this chip, so it must run before the lines below mark it
				// selected.
				gameS.betChipsController.ResetChips();
			}
			// The controller keeps the chip's value, so a chip worth 100 stores 100 whatever its
			// position in the row.
			gameS.betChipsController.curSelectedChip = chips;
			isSelected = true;
			transform.localScale = new Vector3(1.2f,1.2f,1.2f);
			dummyChipHighliht.gameObject.SetActive(gameS.betChipsController.showHighlight);	
			
			gameS.betChipsController.SetChipHighLightPos(transform);
		}

		internal void ResetChip() {
			// Any tween on child 1 is stopped before the chip returns to scale 1 with its
			// highlight hidden.
			LeanTween.cancel(transform.GetChild(1).gameObject);
			isSelected = false;
			dummyChipHighliht.gameObject.SetActive(false);				
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

}
