using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

namespace AB1
{
	/// <summary>
	/// One bet slot (andar "A0".."A9", bahar "B0".."B9", double "00".."99"); its seat is its object
	/// name. It relies on child order: child 0 holds the win marker, 1 the number label, 2 the
	/// stake text and 3 the typed-entry InputField. Modelled on DC1.BetButtonDC.
	/// </summary>
	public class BetButtonAB : MonoBehaviour, IPointerClickHandler
	{
		public enum ButtonSection { ANDAR, BAHAR, DOUBLE }

		public ButtonSection buttonSection;
		public bool redBtn;
		[HideInInspector]
		public string seat;
		private int lastBet;

		private InputField inputField;

		/// <summary>
		/// Looks up the parent GameAB on every access, so the slot must sit under a GameAB.
		/// </summary>
		private GameAB gameS
		{
			get
			{
				return GetComponentInParent<GameAB>();
			}
		}

		public LinkedList<int> betHistory { get; set; }

		void Start ()
		{
			// Registers in the static slot list; OnDestroy removes it again. GameAB never adds.
			GameAB.betButtons.Add(this);
			seat = name;
			betHistory = new LinkedList<int>();
		}

		void OnEnable()
		{
			inputField = transform.GetChild(3).GetComponent<InputField>();
			// Cleared before adding so repeated enables never stack listeners.
			inputField.onValueChanged.RemoveAllListeners();

			if(UIManager.Instance.inputType == UIManager.InputType.Keyboard)
			{
				inputField.onValueChanged.AddListener((string data) => {this.SendBetRequest(data);});
			}
		}

		void OnDestroy()
		{
			if(betHistory != null)
			{
				betHistory.Clear();
			}
			GameAB.betButtons.Remove(this);
		}

		/// <summary>
		/// Emptied text removes the stake; any other text sets the seat to that amount.
		/// </summary>
		private void SendBetRequest(string chipData)
		{
			if(inputField.gameObject.activeSelf)
			{
				if(chipData.Length <= 0)
				{
					if(gameS.seatBetDict.ContainsKey(seat))
					{
						gameS.SendClearSingleBetRequest(gameS.seatBetDict[seat], seat, false);
					}
					else
					{
						Clear();
					}
				}
				else
				{
					int amount;
					if(int.TryParse(chipData, out amount))
						gameS.SendBetRequest(name, amount, OnError);
				}
			}
		}

		/// <summary>
		/// With the mouse the selected chip goes on the seat; in keypad mode the seat's field opens
		/// for a typed amount.
		/// </summary>
		public void numberSelection()
		{
			AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_AB);
			if(UIManager.Instance.inputType == UIManager.InputType.Mouse)
			{
				gameS.SendBetRequest(name, OnError);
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
		/// Drops the last typed character so the field falls back after a rejected amount.
		/// </summary>
		public void OnError(Exception e)
		{
			if(inputField != null && inputField.text.Length > 1)
			{
				inputField.text = inputField.text.Substring(0, inputField.text.Length - 1);
			}
			if(e is NotEnoughCoinsException){
				UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
			}else if(e is MaxLimitReachedException){
				UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
			}
		}

		/// <summary>
		/// chip is the slot's new total stake. History keeps increments (totals 10 then 25 record 10
		/// then 15) unless undo has already taken the entry. A total of zero or less clears.
		/// </summary>
		public void valueUpdates(int chip, bool undo = false)
		{
			if(chip > 0)
			{
				transform.GetChild(2).GetComponent<Text>().text = chip.ToString();
				if(UIManager.Instance.inputType == UIManager.InputType.Keyboard)
				{
					inputField.text = chip.ToString();
				}
				GetComponent<Image>().sprite = SelectedSprite();
				gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
				gameS.EnablePlayButton(GameUtil.ButtonType.TRIPLE, true);
				gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
				gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);

				if(!undo)
				{
					betHistory.AddLast(chip - lastBet);
					lastBet = chip;
				}
			}
			else
			{
				Clear();
			}
		}

		private Sprite SelectedSprite()
		{
			switch(buttonSection)
			{
			case ButtonSection.ANDAR:
				return gameS.andarSelectedImg;
			case ButtonSection.BAHAR:
				return gameS.baharSelectedImg;
			default:
				return redBtn ? gameS.redSelectedImg : gameS.greenSelectedImg;
			}
		}

		private Sprite NormalSprite()
		{
			switch(buttonSection)
			{
			case ButtonSection.ANDAR:
				return gameS.andarImg;
			case ButtonSection.BAHAR:
				return gameS.baharImg;
			default:
				return redBtn ? gameS.redImg : gameS.greenImg;
			}
		}

		/// <summary>
		/// Returns the slot to its unbet look and forgets its stake and history. Play buttons turn
		/// off once no seat holds a stake.
		/// </summary>
		public void Clear()
		{
			inputField.text = string.Empty;
			transform.GetChild(2).GetComponent<Text>().text = string.Empty;
			GetComponent<Image>().sprite = NormalSprite();

			// Removed before the Count check below so this slot is not counted.
			gameS.seatBetDict.Remove(seat);
			betHistory.Clear();
			lastBet = 0;
			if(gameS.seatBetDict.Count <= 0)
			{
				gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
				gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
				gameS.EnablePlayButton(GameUtil.ButtonType.TRIPLE, false);
				gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
			}
		}

		/// <summary>
		/// Requires at least one history entry. chip is the total after the undo; the last
		/// increment leaves the history. Once the history is empty, the slot returns to the unbet
		/// state.
		/// </summary>
		public void OnUndo(int chip)
		{
			int betValue = betHistory.LastOrDefault();
			betHistory.RemoveLast();
			lastBet -= betValue;
			valueUpdates(chip, true);
			if(betHistory.Count <= 0)
			{
				Clear();
			}
		}

		/// <summary>
		/// Only a right click acts: it takes back the most recent increment.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_AB);
				gameS.SendClearSingleBetRequest(betHistory.LastOrDefault(), seat, false);
			}
		}
	}
}
