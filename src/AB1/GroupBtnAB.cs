using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;

namespace AB1
{
	/// <summary>
	/// A row or column group bet on the double seats: a left click puts the selected chip on the
	/// ten seats of its line (row "3": 30-39, column "3": 03, 13 .. 93; the digit is the object's
	/// name), a right click takes the last group chip back. Its glow shows while every seat of its
	/// line holds a stake. Modelled on LC12.GroupBtnLC.
	/// </summary>
	public class GroupBtnAB : MonoBehaviour, IPointerClickHandler
	{
		public enum ButtonStateG { ENABLE, DISABLE }

		public bool row;
		public GameObject glow;
		private bool interactable = true;
		private LinkedList<int> betHistory = new LinkedList<int>();

		private GameAB gameS { get { return GetComponentInParent<GameAB>(); } }

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!interactable)
				return;
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_AB);
				int chip = gameS.curChip;
				int before = gameS.inPlay;
				gameS.SendBetArrayRequest(2, row, 0, name, OnError);
				// A refused bet leaves inPlay as it was, and nothing to take back.
				if (gameS.inPlay != before)
					betHistory.AddLast(chip);
			}
			else if (eventData.button == PointerEventData.InputButton.Right && betHistory.Count > 0)
			{
				AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO_AB);
				int chip = betHistory.Last.Value;
				betHistory.RemoveLast();
				ISFSArray undo = new SFSArray();
				foreach (string seat in Seats().Where(s => gameS.seatBetDict.ContainsKey(s)))
				{
					ISFSObject bet = new SFSObject();
					bet.PutText("seat", seat);
					bet.PutInt("bet", chip);
					undo.AddSFSObject(bet);
				}
				gameS.SendUndoGroupBetRequest(undo);
			}
		}

		private void OnError(Exception e)
		{
			gameS.OnError(e);
		}

		/// <summary>
		/// The line's seats, as GameAB.SendBetArrayRequest lays them out for section 2.
		/// </summary>
		private IEnumerable<string> Seats()
		{
			int n = Convert.ToInt32(name);
			return Enumerable.Range(0, 10).Select(x => (row ? x + n * 10 : x * 10 + n).ToString("D2"));
		}

		/// <summary>
		/// Opens or closes the button with the round; a closed round also forgets what to take back.
		/// </summary>
		public void UpdateState(ButtonStateG state)
		{
			interactable = state == ButtonStateG.ENABLE;
			if (!interactable)
				betHistory.Clear();
			Refresh();
		}

		void Update()
		{
			// The board exists once GameAB.InitGame has run.
			if (gameS.seatBetDict != null)
				Refresh();
		}

		private void Refresh()
		{
			glow.SetActive(Seats().All(s => gameS.seatBetDict.ContainsKey(s) && gameS.seatBetDict[s] > 0));
		}

		/// <summary>
		/// Refreshes the glow of every group button at once after a group bet or undo (each also
		/// refreshes its own every frame, so a cleared board or a single seat's undo shows too).
		/// </summary>
		public static void RefreshInfoUI()
		{
			foreach (GroupBtnAB btn in GameObject.FindObjectsOfType<GroupBtnAB>())
			{
				btn.Refresh();
			}
		}
	}
}
