/*
 * Runs a group bet spot that covers several single bet buttons, named in ConnectButtons, and shows
 * the group's total on a chip image and on the label under child 3. Start registers it in
 * GameJoker.grpBetButtons and adds its name to each connected ButtonJJ's parents, which clear
 * reads to decide whether other groups still cover a button. A left click sends a bet request
 * through GameJoker. A right click builds an undo array with one entry per connected seat that has
 * a bet and sends it. valueUpdates and OnUndo keep betHistory and lastBet in step, and the shown
 * total comes from GetTotalWinAmt.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using GameUtil;

namespace JJ1
{

public class GroupButtonJJ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public enum GroupBetType
    {
        AH,
        AS,
        AD,
        AC,
        AJ,
        AQ,
        AK,
        AA
    }

    /// <summary>
    /// When true, pointer enter and exit show and hide this object's Image as a hover highlight.
    /// </summary>
    public bool isButtonGroup;

    [Header("Buttons")]
    public string[] ConnectButtons;
    public GroupBetType _groupBetTypes;

    /// <summary>
    /// Running group total as last recorded; valueUpdates stores chip minus lastBet as the step, so
    /// totals of 10 then 30 record steps 10 and 20.
    /// </summary>
    int lastBet;

    /// <summary>
    /// Set to this object's name in Start; clear uses it to skip this group when it scans each
    /// button's parents.
    /// </summary>
    public string seat;

    /// <summary>
    /// Both are passed to SendBetArrayRequest; row also makes hasAllConnectbuttons check three
    /// connected seats rather than four.
    /// </summary>
    public bool row;
    public int tab;

    /// <summary>
    /// Looked up on every access rather than cached, so it follows whatever UIManager.Instance.game
    /// holds at that moment.
    /// </summary>
    private GameJoker gameS
    {
        get { return UIManager.Instance.game.GetComponent<GameJoker>(); }
    }

    public int ChipValue { get; set; }

    public GameObject valueChipG { get; set; }

    /// <summary>
    /// Holds one step per recorded update; OnUndo removes the last step and clears the group once
    /// none are left.
    /// </summary>
    public LinkedList<Int32> betHistory { get; set; }

    public bool isGroupbet;

    /// <summary>
    /// One counter per connected button, sized in Start; Undo lowers each by one but never below
    /// zero, and clearV zeroes them.
    /// </summary>
    public int[] childBetValue;

    /// <summary>
    /// Chip amounts summed by GetTotalWinAmt; Undo sends the last one for every connected seat and
    /// then removes it.
    /// </summary>
    public List<int> chipValueHistory = new List<int>();

    /// <summary>
    /// GetTotalWinAmt returns zero unless this is above zero; Undo lowers it to no less than zero
    /// and clear resets it.
    /// </summary>
    public int GroupbetCount;

    private void Start()
    {
        childBetValue = new int[ConnectButtons.Length];
        GroupbetCount = 0;
        chipValueHistory.Clear();
        seat = name;
        betHistory = new LinkedList<int>();
        GameJoker.grpBetButtons.Add(this);
        foreach (string betName in ConnectButtons)
        {
            // Each name must resolve under betButtonContainer, since a null result from Find makes
            // the GetComponent call throw.
            ButtonJJ bJ = gameS.betButtonContainer.Find(betName).GetComponent<ButtonJJ>();
            bJ.parents.Add(seat);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (UIManager.Instance == null) {
            return;
        }


        if (isButtonGroup)
        {
            GetComponent<Image>().enabled = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
       
        if (UIManager.Instance == null) {
            return;
        }

        if (isButtonGroup)
        {
            GetComponent<Image>().enabled = false;
        }
    }
    int[] betValues;
    public int temp;
    public int totalWinAmt;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Right click undoes and left click bets; any other button does nothing.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
            Undo();
        }
        else if (eventData.button == PointerEventData.InputButton.Left)
        {
            ClickBtn();
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON);
        }
    }

    void ClickBtn()
    {
        // Keeps the selected chip in lastBet before the request, so the step that the next
        // valueUpdates records is measured from it.
        lastBet = gameS.curChip;
        gameS.SendBetArrayRequest(2, row, tab, name, OnError);
    }

    void OnError(Exception e)
    {
        // Maps the two known exceptions to status messages; any other exception passes
        // string.Empty, and nothing is shown when UIManager.Instance.game is null.
        string msg = string.Empty;

        if (e is NotEnoughCoinsException)
        {
            msg = Constants.NOT_ENOUGH_POINTS;
        }
        else if (e is MaxLimitReachedException)
        {
            msg = Constants.MAX_LIMIT_REACHED;
        }

        GameObject game = UIManager.Instance.game;
        if (game != null)
        {
            UIManager.Instance.UpdateStatusMsg(msg);
        }
    }

    /// <summary>
    /// Only names present in seatBetDict get an entry. When chipValueHistory has values, every
    /// entry carries its last value, which is then removed once; otherwise each entry uses that
    /// button's last betHistory value, or 0 when it is empty.
    /// </summary>
    void Undo()
    {
        AudioManager.Instance.PlayMusic(AudioManager.Music.UNDO);
        ISFSArray betArr = new SFSArray();
        if (GroupbetCount > 0) {
            GroupbetCount--;
        }

        for (int i = 0; i < childBetValue.Length; i++) {
            if (childBetValue[i] > 0) {
                childBetValue[i]--;
            }
        }

        if (chipValueHistory.Count > 0) {
            foreach (string betName in ConnectButtons) {
                if (gameS.seatBetDict.ContainsKey(betName)) {
                    ButtonJJ button = null;

                    if (GameObject.Find(betName).GetComponent<ButtonJJ>()) {
                        button = GameObject.Find(betName).GetComponent<ButtonJJ>();
                        (button.groupBetCount)--;
                        // Runs once per matching seat, so the display is refreshed after each
                        // button's count drops.
                        UpdateTotalAmount();
                    }
                    int chip = chipValueHistory[chipValueHistory.Count - 1];
                    ISFSObject sfsBet = new SFSObject();
                    sfsBet.PutText("seat", betName);
                    sfsBet.PutInt("bet", chip);
                    betArr.AddSFSObject(sfsBet);
                }
            }
            // Removed only after the loop, so every seat in this undo carries the same chip.
            chipValueHistory.RemoveAt(chipValueHistory.Count - 1);
        } else {
            foreach (string betName in ConnectButtons) {
                if (gameS.seatBetDict.ContainsKey(betName)) {
                    ButtonJJ button = null;

                    if (GameObject.Find(betName).GetComponent<ButtonJJ>()) {
                        button = GameObject.Find(betName).GetComponent<ButtonJJ>();
                        (button.groupBetCount)--;
                        UpdateTotalAmount();
                    }
                    int chip = button.betHistory.LastOrDefault();
                    ISFSObject sfsBet = new SFSObject();
                    sfsBet.PutText("seat", betName);
                    sfsBet.PutInt("bet", chip);
                    betArr.AddSFSObject(sfsBet);

                }
            }
        }
        isGroupbet = false;
        gameS.SendUndoGroupBetRequest(betArr);
    }

    /// <summary>
    /// Resets the display and histories for this group, then sets each connected button's bet
    /// background. With timeOver true the label under child 3 is left empty instead of showing
    /// Play.
    /// </summary>
    public void clear(bool timeOver= false) {
        gameS.groupBetDict.Remove(name);
        valueChipG.GetComponent<Image>().enabled = false;
        valueChipG.transform.GetChild(0).GetComponent<Text>().text = "Play";
        valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.white;

        transform.GetChild(3).GetComponent<Image>().enabled = false;
        if (timeOver) {
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = string.Empty;
        } else {
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "Play";
        }

        chipValueHistory.Clear();
        ChipValue = 0;
        betHistory.Clear();
        lastBet = 0;
        
        for (int i = 0; i < ConnectButtons.Length; i++) {
            ButtonJJ bj = GameObject.Find(ConnectButtons[i]).GetComponent<ButtonJJ>();
             if (bj.chipValue > 0) {
                bj.EnableBetBG(true);
            } else {
                bj.EnableBetBG(false);
            }
        }

        // This loop sets the same backgrounds again, so a button ends with its background on only
        // when another parent group still has a positive ChipValue.
        for (int i = 0; i < ConnectButtons.Length; i++) {
            ButtonJJ bj = GameObject.Find(ConnectButtons[i]).GetComponent<ButtonJJ>();
            int k = 0;
            foreach (string p in bj.parents) {
                if (p != seat) {
                    GroupButtonJJ gjj = GameObject.Find(p).GetComponent<GroupButtonJJ>();
                    if (gjj.ChipValue > 0) {
                        k++;
                    }
                }
            }
            if (k > 0) {
                bj.EnableBetBG(true);
            } else {
                bj.EnableBetBG(false);
            }
        }

        // Once no single or group bets remain, CLEAR, DOUBLE and BET are turned off, and REPEAT is
        // on only if a previous bet exists.
        if (gameS.seatBetDict.Count <= 0 && gameS.groupBetDict.Count <= 0) {
            gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, false);
            gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, false);
            if (gameS.previousBet.Count > 0 || gameS.previousGroupBet.Count > 0) {
                gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, true);
            } else {
                gameS.EnablePlayButton(GameUtil.ButtonType.REPEAT, false);
            }
            gameS.EnablePlayButton(GameUtil.ButtonType.BET, false);
        }

        GroupbetCount = 0;
    }

    /// <summary>
    /// betHistory must not be empty, since RemoveLast throws InvalidOperationException on an empty
    /// list. Example: steps [10, 20] with lastBet 30 become [10] with lastBet 10, and chip is shown
    /// without a new step being recorded.
    /// </summary>
    public void OnUndo(int chip)
    {
        int betUsed = betHistory.LastOrDefault();
        betHistory.RemoveLast();
        lastBet -= betUsed;
        valueUpdates(chip, true);
        if (betHistory.Count <= 0)
        {
            clear();
            // clear already removed this key; Remove on an absent key returns false and changes
            // nothing.
            gameS.groupBetDict.Remove(gameObject.name);
        }
    }

    /// <summary>
    /// A zero or negative chip clears the group. Otherwise chip is written to both labels, then
    /// UpdateTotalAmount rewrites them from GetTotalWinAmt, so what stays shown is the group total
    /// or Play.
    /// </summary>
    public void valueUpdates(int chip, bool undo = false)
    {
        ChipValue = chip;

        if (chip > 0) {
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = chip.ToString();
            valueChipG.GetComponent<Image>().enabled = true;

            valueChipG.transform.GetChild(0).GetComponent<Text>().color = Color.black;

            transform.GetChild(3).GetComponent<Image>().enabled = true;
            transform.GetChild(3).GetChild(0).GetComponent<Text>().text = chip.ToString();

            UpdateTotalAmount();
            betButtonChipUpdate();

            // Only non-undo updates record a step; OnUndo passes true because it has already
            // removed the step and lowered lastBet.
            if (!undo) {
                int betUsed = chip - lastBet;

                betHistory.AddLast(betUsed);
                lastBet = chip;
            }
            gameS.EnablePlayButton(GameUtil.ButtonType.DOUBLE, true);
            gameS.EnablePlayButton(GameUtil.ButtonType.CLEAR, true);
            gameS.EnablePlayButton(GameUtil.ButtonType.BET, true);
        } else {
            clear();
        }
    }

    public void clearV() {
        for (int i = 0; i < childBetValue.Length; i++) {
            childBetValue[i] = 0;
        }
        chipValueHistory.Clear();
    }

    public void clearPlay(bool enable) {
        // Blanks the chip label only when it still reads Play and enable is true.
        if (valueChipG.transform.GetChild(0).GetComponent<Text>().text == "Play" && enable) {
            valueChipG.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Betbutton chip value sprite changer based on the selected chip values
    /// </summary>
    void betButtonChipUpdate()
    {
        // Tiers come from the chip values in gameS.selectedChip, which needs at least five
        // entries, as does chipSprite. A ChipValue below the first tier matches no branch and
        // keeps the current sprite. Example with tiers 10, 50, 100, 500, 1000: a ChipValue of 75
        // picks chipSprite[1], and 1200 picks chipSprite[4].
        int chip = ChipValue;

        // Each tier runs from its chip up to the next one's, the first tier too.
        if (chip >= gameS.selectedChip[0].GetComponent<BetChip>().chips && chip < gameS.selectedChip[1].GetComponent<BetChip>().chips)
        {
            valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[0];
            chip -= gameS.selectedChip[0].GetComponent<BetChip>().chips;
        }
        else if (chip >= gameS.selectedChip[1].GetComponent<BetChip>().chips && chip < gameS.selectedChip[2].GetComponent<BetChip>().chips)
        {
            valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[1];
            chip -= gameS.selectedChip[1].GetComponent<BetChip>().chips;
        }
        else if (chip >= gameS.selectedChip[2].GetComponent<BetChip>().chips && chip < gameS.selectedChip[3].GetComponent<BetChip>().chips)
        {
            valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[2];
            chip -= gameS.selectedChip[2].GetComponent<BetChip>().chips;
        }
        else if (chip >= gameS.selectedChip[3].GetComponent<BetChip>().chips && chip < gameS.selectedChip[4].GetComponent<BetChip>().chips)
        {
            valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[3];
            chip -= gameS.selectedChip[3].GetComponent<BetChip>().chips;
        }
        else if (chip >= gameS.selectedChip[4].GetComponent<BetChip>().chips)
        {
            valueChipG.GetComponent<Image>().sprite = gameS.chipSprite[4];
            chip -= gameS.selectedChip[4].GetComponent<BetChip>().chips;
        }
    }

    public void UpdateTotalAmount() {

        // A total of zero or less shows Play in white with both images hidden; a positive total
        // shows its number, in black under child 3. The sprite still follows ChipValue, not the
        // total.
        valueChipG.transform.GetChild(0).GetComponent<Text>().text = GetTotalWinAmt() <= 0? "Play": GetTotalWinAmt().ToString();
        valueChipG.GetComponent<Image>().enabled = GetTotalWinAmt() > 0;

        transform.GetChild(3).GetComponent<Image>().enabled = GetTotalWinAmt() > 0;
        transform.GetChild(3).GetChild(0).GetComponent<Text>().text = GetTotalWinAmt() <= 0 ? "Play" : GetTotalWinAmt().ToString();
        transform.GetChild(3).GetChild(0).GetComponent<Text>().color = GetTotalWinAmt() <= 0 ? Color.white : Color.black;
        betButtonChipUpdate();
    }

    public int GetTotalWinAmt() {

        // The result is the sum of chipValueHistory only when every connected seat has a positive
        // single bet and GroupbetCount is above zero, otherwise 0. Example: history [10, 20] with
        // all seats bet gives 30. childBetValue[0] is read, so an empty ConnectButtons throws
        // here.
        totalWinAmt = 0;

        betValues = childBetValue;
        temp = betValues[0];

        foreach (int s in betValues) {
            if (s < temp) {
                temp = s;
            }
        }

        if (hasAllConnectbuttons()) {
            if (GroupbetCount > 0) {
                foreach (int chip in chipValueHistory) {
                    totalWinAmt += chip;
                }
            } else {
                totalWinAmt = 0;
            }
        } else {
            totalWinAmt = 0;
        }
        return totalWinAmt;
    }

    private bool hasAllConnectbuttons()
    {
        // TryGetValue leaves 0 for an absent name, so a seat counts only if it is present with a
        // bet above zero. Example: with row true and bets 5, 0, 5 on the first three names the
        // result is false.
        bool groupbet = false;
        if (row)
        {
            int betOne = 0, betTwo = 0, betThree = 0;
            gameS.seatBetDict.TryGetValue(ConnectButtons[0], out betOne);
            gameS.seatBetDict.TryGetValue(ConnectButtons[1], out betTwo);
            gameS.seatBetDict.TryGetValue(ConnectButtons[2], out betThree);
            if (gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]))
            {
                if (betOne > 0 && betTwo > 0 && betThree > 0)
                {
                    groupbet = true;
                }
                else
                {
                    groupbet = false;
                }
            }
            else
            {
                groupbet = false;
            }
        }
        else
        {
            int betOne = 0, betTwo = 0, betThree = 0, betFour = 0;
            gameS.seatBetDict.TryGetValue(ConnectButtons[0], out betOne);
            gameS.seatBetDict.TryGetValue(ConnectButtons[1], out betTwo);
            gameS.seatBetDict.TryGetValue(ConnectButtons[2], out betThree);
            gameS.seatBetDict.TryGetValue(ConnectButtons[3], out betFour);

            if (gameS.seatBetDict.ContainsKey(ConnectButtons[0]) && gameS.seatBetDict.ContainsKey(ConnectButtons[1]) && gameS.seatBetDict.ContainsKey(ConnectButtons[2]) && gameS.seatBetDict.ContainsKey(ConnectButtons[3]))
            {

                if (betOne > 0 && betTwo > 0 && betThree > 0 && betFour > 0)
                {
                    groupbet = true;
                }
                else
                {
                    groupbet = false;
                }
            }
            else
            {
                groupbet = false;
            }
        }
        return groupbet;
    }

    private void OnDestroy()
    {
        if (betHistory != null)
            betHistory.Clear();
        // Leaves the static list so that it holds no destroyed instance.
        GameJoker.grpBetButtons.Remove(this);
    }
}

}
