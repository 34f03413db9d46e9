/*
 * Fills a ten-slot game history and a house-card image from compact digit strings, taking card
 * sprites from the suit arrays held by the parent GameAB. Each history slot's children are, in
 * order, the card image, an A/B label, a time text and a bonus image. Reset also clears the
 * parent's spinHistoryDict.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Aptitude;

namespace ABC2{
	public class ScoreCardAB : MonoBehaviour {
		public Transform[] gamePlayHis;
		public Image houseCardHis;
		/// <summary>
		/// This searches the parents on every access, so the scorecard must sit under a GameAB.
		/// </summary>
		GameAB gameS{get{return GetComponentInParent<GameAB>();}}

		public void UpdateGamePlayHistory(int index,string data, int bonus, string time,bool isWon){
			// Any parse failure or out-of-range index is caught and only logged, so a slot can be
			// left partly updated.
			try{
				// Data format: digit 0 is the side (1 shows B, anything else shows A), digit 1 is
				// the suit, then comes a one-digit rank, or a two-digit rank when the string is
				// four long. For example, "1312" gives B, suit 3 and rank 12. An index of 10 or
				// more, or empty data, changes nothing.
				if(index<10 && data.Length > 0){
					int point  = int.Parse(data.Substring(0,1));
					int atype = int.Parse(data.Substring(1,1));
					int num = int.Parse(data.Substring(2,1));
					if(data.Length == 4)
						num = int.Parse(data.Substring(2,2));


					Sprite card = null;
					// A suit outside 0-3 leaves card null, which blanks the slot image. Ranks count from
					// 0 (A), so a rank is its sprite's index.
					switch(atype){
						case 0:card = gameS.heartSprites[num];break;
						case 1:card = gameS.spadeSprites[num];break;
						case 2:card = gameS.diamondSprites[num];break;
						case 3:card = gameS.clubSprites[num];break;
					}

	                gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = card;
	                gamePlayHis[index].GetChild(1).GetComponent<Text>().text = point == 1?"B":"A";
	                gamePlayHis[index].GetChild(2).GetComponent<Text>().text = time;
	                // The bonus image shows only while GameController.Instance.playerBonus is
	                // true.
	                gamePlayHis[index].GetChild(3).gameObject.SetActive(GameController.Instance.playerBonus);

	                // Bonus 0 and bonus 1 both map to sprite 0, and bonus 3 maps to index 2.
	                gamePlayHis[index].GetChild(3).GetComponent<Image>().sprite = gameS.powerSpinImg[bonus == 0?0:bonus-1];
				}
			}catch(Exception e){Debug.Log(e.Message);}
		}

		public void UpdateHouseCardHistory(string houseCard){
			Debug.Log(houseCard);
			// Format: a suit digit, then a one- or two-digit rank, so "012" is suit 0, rank 12.
			// Unlike the history method, this method does not catch parse errors.
			int atype = int.Parse(houseCard.Substring(0,1));
			int num = int.Parse(houseCard.Substring(1,1));
			if(houseCard.Length == 3)
				num = int.Parse(houseCard.Substring(1,2));

			Sprite card = null;
			// Ranks count from 0 (A), so a rank is its sprite's index.
			switch(atype){
				case 0:card = gameS.heartSprites[num];break;
				case 1:card = gameS.spadeSprites[num];break;
				case 2:card = gameS.diamondSprites[num];break;
				case 3:card = gameS.clubSprites[num];break;
			}


			houseCardHis.sprite = card;
		}

		public void Reset(){
			for(int i = 0; i < 10; i++){
				UpdateGamePlayHistory(i,string.Empty,1,string.Empty,false);
			}

			gameS.spinHistoryDict.Clear();
		}
	}
}
