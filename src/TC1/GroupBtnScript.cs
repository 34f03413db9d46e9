using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The TC1 row/column group-bet button: a left click puts the selected chip on each of the ten
    /// seats of a row or column (section 2: the double seats; section 3: the triple seats of the
    /// open tab), a right click takes the last such chip back. While the pointer is over it, the
    /// total play info box shows what its ten seats hold.
    /// </summary>
    public class GroupBtnScript : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public int section = 2;
        public bool row;
        // The row's tens digit or the column's units digit.
        public string number;

        static GroupBtnScript hovered;
        // One entry a group bet placed: the tab it went to and its chip.
        readonly List<int[]> betHistory = new List<int[]>();

        Game gameS
        {
            get { return GetComponentInParent<Game>(); }
        }

        /// <summary>
        /// The ten seats of the group in a tab, as Game.SendBetArrayRequest builds them.
        /// </summary>
        List<string> Seats(int tab)
        {
            List<string> seats = new List<string>();
            int n = Convert.ToInt32(number);
            for (int index = 0; index < 10; index++)
            {
                int seat = row ? index + n * 10 : index * 10 + n;
                seats.Add(section == 3 ? (tab * 100 + seat).ToString("D3") : seat.ToString("D2"));
            }
            return seats;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
                int[] bet = { section == 3 ? gameS.tripleBetTabIndex : 0, gameS.curChip };
                betHistory.Add(bet);
                gameS.SendBetArrayRequest(section, row, bet[0], number, e =>
                {
                    betHistory.Remove(bet);
                    gameS.OnError(e);
                });
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
                Undo();
            }
        }

        /// <summary>
        /// Takes the last group chip off each of the group's seats that still holds at least that
        /// much.
        /// </summary>
        void Undo()
        {
            if (betHistory.Count == 0)
                return;
            int[] bet = betHistory[betHistory.Count - 1];
            betHistory.RemoveAt(betHistory.Count - 1);
            ISFSArray undoBets = new SFSArray();
            foreach (string seat in Seats(bet[0]))
            {
                if (gameS.seatBetDict.ContainsKey(seat) && gameS.seatBetDict[seat] >= bet[1])
                {
                    ISFSObject obj = new SFSObject();
                    obj.PutText("seat", seat);
                    obj.PutInt("bet", bet[1]);
                    undoBets.AddSFSObject(obj);
                }
            }
            gameS.SendUndoGroupBetRequest(undoBets);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            hovered = this;
            RefreshInfoUI();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            hovered = null;
            Game.totalPlayInfoUI.SetActive(false);
            Game.totalPlayInfoRUI.SetActive(false);
        }

        void OnDisable()
        {
            if (hovered == this)
                hovered = null;
        }

        /// <summary>
        /// Shows, beside the group button under the pointer, the total its ten seats hold (the
        /// right-hand box for the triple seats); nothing when no group button is under the pointer.
        /// </summary>
        public static void RefreshInfoUI()
        {
            if (hovered == null)
                return;
            Game game = hovered.gameS;
            int total = 0;
            foreach (string seat in hovered.Seats(game.tripleBetTabIndex))
            {
                if (game.seatBetDict.ContainsKey(seat))
                    total += game.seatBetDict[seat];
            }
            GameObject info = hovered.section == 3 ? Game.totalPlayInfoRUI : Game.totalPlayInfoUI;
            info.transform.Find("NumberTxt").GetComponent<Text>().text = (hovered.row ? "ROW " : "COL ") + hovered.number;
            info.transform.Find("PlayForTxt").GetComponent<Text>().text = total.ToString();
            info.transform.position = hovered.transform.position + new Vector3(hovered.section == 3 ? -0.5f : 0.5f, 0.7f, 0f);
            info.SetActive(total > 0);
        }
    }
}
