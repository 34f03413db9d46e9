/*
 * A clickable UI row that fills its Text fields from one GameUtil.GameHistory record and, on a
 * left click, passes a string built from its GameObject name to whatever handler is set in
 * historyClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
public class HistoryItem : MonoBehaviour, IPointerClickHandler
{
	public Action<string> historyClicked;

	public Text ticketID;
	public Text gameIDTxt;
	public Text startCTxt;
	public Text playTxt;
	public Text winTxt;
	public Text endPTxt;
	public Text resultTxt; 
	public Text drawTime;
	public Text ticketTime;

	public void OnPointerClick (PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Left) {
			if (historyClicked != null) {
				// Sends the object's name without its last character, so "Row5x" sends "Row5"; an
				// empty name would make Substring throw.
				historyClicked (this.name.Substring (0, (this.name.Length - 1)));
			}
		}
	}


	public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy){
		ticketID.text = gameHistroy.ticketId.ToString ();
		gameIDTxt.text = gameHistroy.gameId;
		startCTxt.text = gameHistroy.startChip.ToString ();
		playTxt.text = gameHistroy.playedChips.ToString ();
		winTxt.text = gameHistroy.winChips.ToString ();
		// Shows played minus won, so 100 played and 30 won displays 70.
		endPTxt.text = (gameHistroy.playedChips - gameHistroy.winChips).ToString ();
		resultTxt.text = gameHistroy.luckyNo;
		drawTime.text = gameHistroy.DrawTime;
		ticketTime.text = gameHistroy.ticketTime;
	}
}
