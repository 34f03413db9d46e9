using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace EuropeanRoulette2{
	/// <summary>
	/// One number cell of the RT2 table, named by its seat ("0".."36"). A left click adds the
	/// selected chip, a right click takes the cell's whole stake back. The stake shows on a chip
	/// marker (BetHightlight_RT) made from GameR.betHighlightPrefab on the first bet.
	/// </summary>
	public class Button_RT : MonoBehaviour, IPointerClickHandler {
		public bool red;

		protected BetHightlight_RT marker;
		protected GameR gameS{get{return GetComponentInParent<GameR>();}}

		/// <summary>
		/// The numbers this bet covers: the cell's own number.
		/// </summary>
		public virtual string[] Numbers{get{return new[]{name};}}
		protected virtual bool Seat{get{return true;}}

		void Start () {
			// Registers the button in the table's list, which clears and finds the bets through it.
			GameR.betButtons.Add(this);
		}

		void OnDestroy(){
			GameR.betButtons.Remove(this);
		}

		public void OnPointerClick(PointerEventData eventData){
			if(eventData.button == PointerEventData.InputButton.Left){
				gameS.PlayMusic(GameUtil.Music.CHIPS);
				gameS.SendBetRequest(name, gameS.OnError);
			}else if(eventData.button == PointerEventData.InputButton.Right){
				gameS.PlayMusic(GameUtil.Music.UNDO);
				Undo();
			}
		}

		/// <summary>
		/// Takes this bet's whole stake back into the balance.
		/// </summary>
		public void Undo(){
			gameS.SendClearSingleBetRequest(name);
		}

		/// <summary>
		/// Shows the stake on the marker, with its label for three seconds; 0 hides the marker.
		/// </summary>
		public void ValueUpdates(int chips){
			if(!marker){
				if(chips <= 0)
					return;
				marker = Instantiate(gameS.betHighlightPrefab, transform).GetComponent<BetHightlight_RT>();
				marker.seat = Seat;
				marker.seatNo = name;
			}
			marker.gameObject.SetActive(chips > 0);
			marker.transform.GetChild(0).GetComponent<Text>().text = chips.ToString();
			marker.chipHighLightTxt.text = chips.ToString();
			if(chips > 0)
				marker.EnableChipHighlightValue();
		}
	}
}
