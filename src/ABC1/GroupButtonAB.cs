/*
 * A group bet area, such as a suit, colour or side, that turns a left click into a group bet
 * request to the parent GameAB and a right click into a full undo of its stake. GameAB reports
 * back through valueUpdates with the area's running total. The button stores each step's increment
 * in betHistory, so OnUndo can remove the last step and Undo can refund them all. The label and
 * outline children it edits sit at child index 2 for ANDAR and BAHAR and at index 1 for the other
 * types. Each instance is listed in the shared GameAB.grpBetButtons for its lifetime.
 */
using GameUtil; // at file level, so the global MaxLimitReachedException keeps precedence
namespace ABC1
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    public class GroupButtonAB : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Set per instance in the inspector; ANDAR and BAHAR also pick child index 2 instead of 1
        /// for the chip label and the second outline set.
        /// </summary>
        public enum GroupBetType
        {
            SINGLE,
            SMALL,
            PERFECT,
            BIG,
            SPADE,
            HEART,
            DIAMOND,
            CLUB,
            RED,
            BLACK,
            ANDAR,
            BAHAR
        }

        [Header("Buttons")]
        public string[] connectButtons;
        public GroupBetType _groupBetTypes;

        /// <summary>
        /// Looked up with GetComponentInParent on every access, so the button must sit under a
        /// GameAB in the hierarchy.
        /// </summary>
        GameAB gameS
        {
            get { return GetComponentInParent<GameAB>(); }
        }
        public int chipValue { get; set; }
        /// <summary>
        /// Holds the increment of each bet step, not running totals, so its sum equals the total
        /// shown on the area.
        /// </summary>
        public LinkedList<int> betHistory { get; set; }
        int lastBet = 0;
        public string seat;

        /// <summary>
        /// Registration here pairs with removal in OnDestroy; betHistory exists only after Start,
        /// which is why OnDestroy checks it for null.
        /// </summary>
        void Start()
        {
            GameAB.grpBetButtons.Add(this);
            seat = name;
            betHistory = new LinkedList<int>();
        }

        internal void StartGlow()
        {
            StartCoroutine(StartGlowAnim(3));
        }

        /// <summary>
        /// Each cycle lasts one second (0.5 s on, 0.5 s off), so StartGlow's three cycles blink for
        /// three seconds and end with the glow off.
        /// </summary>
        IEnumerator StartGlowAnim(int length = 1)
        {
            for (int i = 0; i < length; i++)
            {
                EnableGlow();
                yield return new WaitForSeconds(0.5f);
                DisableGlow();
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Any running LeanTween on each outline is cancelled first, so an earlier tween cannot
        /// override the state set here.
        /// </summary>
        internal void EnableGlow()
        {
            Outline[] obj01, obj02;

            switch (_groupBetTypes)
            {
                case GroupBetType.ANDAR:
                case GroupBetType.BAHAR:
                    obj01 = transform.GetChild(0).GetComponentsInChildren<Outline>();
                    obj02 = transform.GetChild(2).GetComponentsInChildren<Outline>();
                    break;
                default:
                    obj01 = transform.GetChild(0).GetComponentsInChildren<Outline>();
                    obj02 = transform.GetChild(1).GetComponentsInChildren<Outline>();
                    break;
            }
            for (int i = 0; i < obj01.Length; i++)
            {
                LeanTween.cancel(obj01[i].gameObject);
                obj01[i].enabled = true;
            }
            for (int i = 0; i < obj02.Length; i++)
            {
                LeanTween.cancel(obj02[i].gameObject);
                obj02[i].enabled = true;
            }
        }

        internal void DisableGlow()
        {

            Outline[] obj01, obj02;

            switch (_groupBetTypes)
            {
                case GroupBetType.ANDAR:
                case GroupBetType.BAHAR:
                    obj01 = transform.GetChild(0).GetComponentsInChildren<Outline>();
                    obj02 = transform.GetChild(2).GetComponentsInChildren<Outline>();
                    break;
                default:
                    obj01 = transform.GetChild(0).GetComponentsInChildren<Outline>();
                    obj02 = transform.GetChild(1).GetComponentsInChildren<Outline>();
                    break;
            }
            for (int i = 0; i < obj01.Length; i++)
            {
                LeanTween.cancel(obj01[i].gameObject);
                obj01[i].enabled = false;
            }
            for (int i = 0; i < obj02.Length; i++)
            {
                LeanTween.cancel(obj02[i].gameObject);
                obj02[i].enabled = false;
            }

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                Undo();
            }
            else if (eventData.button == PointerEventData.InputButton.Left)
                ClickButton();
        }

        void ClickButton()
        {
            gameS.SendGroupBetRequest(gameObject.name, gameObject.name, OnError);
        }

        /// <summary>
        /// The key is removed from groupBetDict before the counts are checked, so when this was the
        /// only bet, both dictionaries are empty and the double, clear and bet buttons turn off.
        /// History and lastBet are reset so the next bet starts a fresh increment chain.
        /// </summary>
        public void Clear()
        {
            gameS.groupBetDict.Remove(name);
            chipValue = 0;
            switch (_groupBetTypes)
            {
                case GroupBetType.ANDAR:
                case GroupBetType.BAHAR:
                    transform.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
                    transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
                    break;
                default:
                    transform.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
                    transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
                    break;
            }
            if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0)
            {
                gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
                gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
            }
            betHistory.Clear();
            lastBet = 0;
        }
        /// <summary>
        /// Refunds the whole stake: with history 10 then 15, k is 25 and lastBet drops from 25 to
        /// 0. The area is cleared, and 25 moves from inPlay back to balance before both displays
        /// refresh.
        /// </summary>
        public void Undo()
        {
            int k = 0;
            foreach (int item in betHistory)
            {
                k += item;
            }
            lastBet -= k;
            valueUpdates(k, true, false);
            Clear();
            gameS.inPlay -= k;
            gameS.balance += k;
            gameS.UpdateBalance(gameS.balance);
            gameS.UpdateInPlayChips(gameS.inPlay);
        }
        /// <summary>
        /// Removes only the latest step: with history 10, 15 and lastBet 25, lastBet becomes 10 and
        /// the label shows the given total. betHistory must not be empty, as LinkedList.RemoveLast
        /// throws on an empty list.
        /// </summary>
        public void OnUndo(int chip)
        {
            int lastValue = betHistory.LastOrDefault();
            betHistory.RemoveLast();
            lastBet -= lastValue;
            valueUpdates(chip, true);
            if (betHistory.Count <= 0)
            {
                Clear();
                gameS.groupBetDict.Remove(gameObject.name);
            }
        }
        /// <summary>
        /// chip is the area's running total, not the chip just placed. A normal update with lastBet
        /// 10 and chip 25 appends 15 and sets lastBet to 25, and a total of zero or less clears the
        /// area. initBet skips the play-button changes.
        /// </summary>
        public void valueUpdates(int chip, bool undo = false, bool initBet = false)
        {
            if (chip > 0)
            {
                if (!undo)
                {
                    int i = chip - lastBet;
                    betHistory.AddLast(i);
                    lastBet = chip;
                }
                switch (_groupBetTypes)
                {
                    case GroupBetType.ANDAR:
                    case GroupBetType.BAHAR:
                        transform.GetChild(2).GetChild(0).GetComponent<Text>().text = chip.ToString();
                        transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
                        transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
                        break;
                    default:
                        transform.GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
                        transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
                        transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = chip.ToString();
                        break;
                }
                if (!initBet)
                {
                    gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
                    gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
                }
            }
            else
            {
                Clear();
            }
        }
        void OnDestroy()
        {
            if (betHistory != null) betHistory.Clear();
            GameAB.grpBetButtons.Remove(this);
        }

        /// <summary>
        /// Turns bet-request failures into status text; exception types other than the two handled
        /// leave msg empty.
        /// </summary>
        void OnError(Exception e)
        {
            string msg = string.Empty;
            if (e is NotEnoughCoinsException)
            {
                msg = Constants_AB.NOT_ENOUGH_POINTS;
            }
            else if (e is MaxLimitReachedException)
            {
                msg = Constants_AB.MAX_LIMIT_REACHED;
            }
            gameS.UpdateStatusMsg(msg);
        }
    }

}
