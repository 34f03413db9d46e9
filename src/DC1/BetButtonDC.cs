using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Aptitude;
using GameUtil;

namespace DC1
{
	/// <summary>
	/// One numbered bet slot. It relies on child order: child 0 is the stake text, 1 the label
	/// text, 2 the hover animator and 3 the typed-entry InputField.
	/// </summary>
	public class BetButtonDC : MonoBehaviour,IPointerClickHandler , IPointerEnterHandler , IPointerExitHandler
	{
		public bool redBtn;
		private Animator animator;
		[HideInInspector]
		public string seat;
		private bool onMouseOver;
		private int lastBet;
		public GameObject ChipContainer;
		public GameObject chipImage;

		private InputField inputField;

		/// <summary>
		/// Looks up the parent GameDC on every access, so the slot must sit under a GameDC.
		/// </summary>
		private GameDC gameS
		{
			get
			{
				return  GetComponentInParent<GameDC>();
			}
		}

		public LinkedList<int> betHistory { get; set; }
		[HideInInspector]
		public int chipValue { get; set; }

		// Use this for initialization
		void Start ()
		{
			// Registers in the static slot list. OnDestroy removes it again, so the list holds
			// only live slots.
			GameDC.betButtons.Add(this);	
			// The seat is the GameObject name. Its length (1, 2 or 3 characters) picks the font
			// sizes, the hover box and the payout key in betPriceMap.
			seat = name;

			betHistory = new LinkedList<int>();


			switch(UIManager.Instance.gameType)
			{

				case UIManager.GameType.TC1:
						animator = transform.GetChild(2).GetComponent<Animator>();
					break;
				case UIManager.GameType.DC1:
						animator = transform.GetChild(2).GetComponent<Animator>();
					break;
			}

		}

		void OnEnable()
		{
			if(animator != null)
			{
				animator.gameObject.SetActive(false);

			}

			inputField = transform.GetChild(3).GetComponent<InputField>();
			// Cleared before adding so repeated enables never stack listeners that would send the
			// same bet more than once.
			inputField.onValueChanged.RemoveAllListeners();

			if(UIManager.Instance.inputType == UIManager.InputType.Keyboard)
			{
				inputField.onValueChanged.AddListener((string data) => {this.SendBetRequest(data);});
			}
		}

		void OnDisable()
		{
			if(animator != null)
			{
				animator.gameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			if(betHistory!=null)
			{
				betHistory.Clear();
			}
			GameDC.betButtons.Remove(this);
		}

		private void SendBetRequest(string chipData)
		{
			if(inputField.gameObject.activeSelf)
			{
				// Emptied text means remove the stake: ask GameDC to clear it if the seat holds
				// one, otherwise reset locally.
				if(chipData.Length <= 0)
				{
					if(gameS.seatBetDict.ContainsKey(seat))
					{
						gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat],this.seat, false);

					}
					else
					{
						this.clear();
					}
				}
				else
				{
					Debug.Log(chipData);
					int amount;
					if(!int.TryParse(chipData, out amount))
					{
						return;
					}

					gameS.SendBetRequest(this.gameObject.name ,amount, OnError );


				}
			}
		}

		public void numberSelection()
		{
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
			if(UIManager.Instance.inputType == UIManager.InputType.Mouse)
			{
				gameS.SendBetRequest(this.gameObject.name, OnError );
			}
			else
			{
				gameS.DisableInputFields();
				inputField.gameObject.SetActive(true);

				inputField.Select();
			}
		}

		public void DisableInputField()
		{
			if(inputField)
			{
				inputField.gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Drops the last typed character so the field falls back after a rejected amount. A single
		/// character is left as it is.
		/// </summary>
		public void OnError(Exception e)
		{
			if(inputField!=null && inputField.text.Length >1)
			{
				inputField.text=inputField.text.Substring(0,inputField.text.Length-1);
			}
			if(e is NotEnoughCoinsException){
				UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
			}else if(e is MaxLimitReachedException){
				UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			}
		}
		/// <summary>
		/// chip is the slot's new total stake, not the increment. undo is true when OnUndo has
		/// already removed the history entry, so nothing is recorded again.
		/// </summary>
		public void valueUpdates(int chip , bool undo = false)
		{
			int font1 = 25;
			int font1b = 18;

			if(seat.Length == 3)
			{
				font1 = 16;
				font1b = 15;
			}else if(seat.Length == 2)
			{
				font1 = 16;
				font1b = 15;
			}else if(seat.Length == 1)
			{
				font1 = 20;
				font1b = 18;
			}

			gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = font1;



			// Single-character seats always get size 35, whatever was chosen above.
			if(this.seat.Length == 1)
			{
				gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = 35;

			}

			gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.LowerCenter;

			string ch = chip.ToString();
			gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(114, 62, 8, 255);
			gameObject.transform.GetChild(0).GetComponent<Text>().text = ch;

			gameObject.transform.GetChild(1).GetComponent<Text>().text = this.name;
			gameObject.transform.GetChild(1).GetComponent<Text>().fontSize = font1b;
			if(this.seat.Length == 1)
			{
				gameObject.transform.GetChild(1).GetComponent<Text>().fontSize = 35;

			}
			gameObject.transform.GetChild(1).GetComponent<Text>().fontStyle = FontStyle.Bold;
			gameObject.transform.GetChild(1).GetComponent<Text>().color = Color.white;

			// A total of zero or less resets the slot through clear.
			if(chip > 0)
			{
				if(UIManager.Instance.inputType == UIManager.InputType.Keyboard)
				{
					inputField.text = chip.ToString();
				}
				chipValue = chip;
				changeBtnBG();
				gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE , true);
				gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR ,true);
				gameS.EnablePlayButton(GameUtil.ButtonType.BET,true);

				if(!undo)
				{
					// History keeps increments. Totals 10 then 25 record 10 then 15.
					int betValue = chip-lastBet;
					this.betHistory.AddLast(betValue);
					lastBet = chip;
				}
			}
			else
			{
				this.clear();
			}

			RefreshSuggestionBox();
		}

		public void changeBtnBG()
		{
			if(!redBtn)
			{
				GetComponent<Image>().sprite = gameS.greenSelectedImg;
			}
			else
			{
				GetComponent<Image>().sprite = gameS.redSelectedImg;
			}
		}

		/// <summary>
		/// Returns the slot to its unbet look and forgets its stake and history. Play buttons turn
		/// off once no seat holds a stake.
		/// </summary>
		public void clear()
		{
			inputField.text = string.Empty;
			gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = 20;
			if(this.seat.Length == 1)
			{
				gameObject.transform.GetChild(0).GetComponent<Text>().fontSize = 40;

			}
			gameObject.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
			gameObject.transform.GetChild(0).GetComponent<Text>().text = this.name;
			gameObject.transform.GetChild(0).GetComponent<Text>().color = new Color32(0, 0, 0, 255);



			gameObject.transform.GetChild(1).GetComponent<Text>().text = string.Empty;

			if(!redBtn)
			{
				GetComponent<Image>().sprite = gameS.greenImg;
			}
			else
			{
				GetComponent<Image>().sprite =gameS.redImg;
			}

			// Removed before the Count check below so this slot is not counted.
			gameS.seatBetDict.Remove (seat);
			RefreshSuggestionBox();
			betHistory.Clear();
			lastBet = 0;
			if(gameS.seatBetDict.Count <= 0)
			{

				gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR ,false);
				gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE ,false);
				gameS.EnablePlayButton(GameUtil.ButtonType.BET,false);
			}

		}

		/// <summary>
		/// Requires at least one history entry. chip is the total after the undo. With lastBet 25
		/// and a last entry of 15, lastBet becomes 10.
		/// </summary>
		public void OnUndo(int chip)
		{
			var betValue = betHistory.LastOrDefault();
			this.betHistory.RemoveLast();
			Debug.Log("OnUndo curBet: "+betValue);
			lastBet-=betValue;
			valueUpdates(chip,true);
			// Once the history is empty, the slot returns to the unbet state.
			if(this.betHistory.Count <= 0)
			{
				clear();
				gameS.seatBetDict.Remove(seat);
			}
		}



		/// <summary>
		/// Only a right click acts. It asks to clear the most recent increment.
		/// </summary>
		public void OnPointerClick (PointerEventData eventData)
		{
			if(eventData.button == PointerEventData.InputButton.Left)
			{
			}
			else if(eventData.button == PointerEventData.InputButton.Middle)
			{
			}
			else if (eventData.button == PointerEventData.InputButton.Right)
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
				int chips = 0;
				if(this.betHistory.Count >0)
				{
					chips = betHistory.LastOrDefault();
					gameS.SendClearSingleBetRequest(chips,seat, false);
				}
			}
		}

		public void OnPointerEnter (PointerEventData eventData)
		{
			switch(UIManager.Instance.gameType)
			{

				case UIManager.GameType.TC1:
				case UIManager.GameType.DC1:
					this.onMouseOver = true;
					animator.gameObject.SetActive(true);
					animator.Play("betslot_in_anim");
					Vector3 wPos = new Vector3(0.5f,0.7f,0);

					GameObject maxInfoW = gameS.betSlotInfoUI;
					// Three-character seats use betSlotInfoRUI, placed 0.5 units to the left
					// instead of the right.
					if(seat.Length == 3)
					{
						maxInfoW = gameS.betSlotInfoRUI;
						wPos = new Vector3(-0.5f,0.7f,0);
					}

					// No hover box while the insufficient-balance box is open.
					if(gameS.insuffBalanceBox.activeSelf )
					{
						maxInfoW.SetActive(false);
						return;
					}

					// betPriceMap is keyed by seat length and gives the payout multiplier. A stake
					// of 10 with multiplier 9 shows a win of 90.
					if(GameController.Instance.betPriceMap.ContainsKey(this.seat.Length))
					{
						int ppp = GameController.Instance.betPriceMap[this.seat.Length];
						if(maxInfoW ==null)
							return;

						int chips= 0;
						bool showText = false;
						if (gameS.seatBetDict.ContainsKey(seat)) {
							chips = gameS.seatBetDict [seat];
							showText = true;
						}
						maxInfoW.transform.Find ("NumberTxt").GetComponent<Text> ().text = seat;
						maxInfoW.transform.Find ("PlayForTxt").GetComponent<Text> ().text = chips.ToString();
						maxInfoW.transform.Find ("WinTxt").GetComponent<Text> ().text = (chips *ppp ).ToString();
						
						// The texts update, but the box only appears when the seat holds a stake.
						if(showText)
						{
							maxInfoW.SetActive (true);
						}

						maxInfoW.transform.position = transform.position +wPos ;
					}
					
					break;
			}

		}



		private void RefreshSuggestionBox()
		{
			Vector3 wPos = new Vector3(0.5f,0.7f,0);
			
			GameObject maxInfoW = gameS.betSlotInfoUI;
			if(seat.Length == 3)
			{
				wPos = new Vector3(-0.5f,0.7f,0);
				maxInfoW = gameS.betSlotInfoRUI;
			}

			if(maxInfoW != null)
			{

				int chips= 0;
				bool showText = false;
				if (gameS.seatBetDict.ContainsKey(seat)) {
					showText = true;
					chips = gameS.seatBetDict [seat];
				}
				if (GameController.Instance.betPriceMap.ContainsKey (this.seat.Length)) {
					int ppp = GameController.Instance.betPriceMap [this.seat.Length];
				
					maxInfoW.transform.Find ("NumberTxt").GetComponent<Text> ().text = seat;
					maxInfoW.transform.Find ("PlayForTxt").GetComponent<Text> ().text = chips.ToString();
					maxInfoW.transform.Find ("WinTxt").GetComponent<Text> ().text = (chips *ppp ).ToString();
					
					// This method only ever shows the box. Hiding is left to OnPointerExit.
					if(chips >0 && showText && onMouseOver)
					{
						maxInfoW.SetActive (true);
					}

					maxInfoW.transform.position = transform.position + wPos;
				}
			}
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			this.onMouseOver = false;
			animator.Play("betslot_out_anim");

			GameObject maxInfoW = null;

			// Two-character seats and all other lengths except three share betSlotInfoUI.
			if(seat.Length == 2)
			{
				maxInfoW = gameS.betSlotInfoUI;
			}
			else if(seat.Length == 3)
			{
				maxInfoW = gameS.betSlotInfoRUI;
			}
			else
			{
				maxInfoW = gameS.betSlotInfoUI;
			}
			if(maxInfoW == null)
				return;

			maxInfoW.SetActive(false);

			GameObject insufBalanceW = gameS.insuffBalanceBox;
			if(seat.Length == 3)
			{
				insufBalanceW = gameS.insuffBalanceBoxR;

			}

			insufBalanceW.transform.position = this.transform.position;
			insufBalanceW.SetActive(false);
		}
	}
}
