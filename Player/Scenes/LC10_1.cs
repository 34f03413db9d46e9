using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "GameLC10" (LC10_1, LUCKY SPIN TIMER, room STW10): ten seats named "1" to "10"
/// (GameLCT finds a seat by its name), three row buttons over them - R1 on 1-3, R2 on 4-7, R3 on
/// 8-10, a row of three or four as GroupBtnLCT checks them - the chip tray in ascending order and
/// the number icons the result reads by number - 1. The game root is saved inactive, so the rows
/// register themselves in Start after InitGame has emptied the list.
/// </summary>
static partial class Program
{
    static partial void BuildLC10_1(LCT.GameLCT game)
    {
        game.gameName = "LUCKY SPIN TIMER";
        game.gameIDMark = "LS";
        Transform seats = new GameObject("seats").transform;
        seats.SetParent(game.transform);
        game.betButton = Enumerable.Range(1, 10).Select(n =>
        {
            Button seat = Add<Button>(n.ToString(), seats);
            return seat.gameObject.AddComponent<LCT.ButtonLCT>();
        }).ToArray();
        string[][] rows = { new[] { "1", "2", "3" }, new[] { "4", "5", "6", "7" }, new[] { "8", "9", "10" } };
        game.rowButton = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject row = new GameObject("R" + (i + 1));
            row.transform.SetParent(game.transform);
            row.isPlaceholder = true;
            // Its own children 0-3 (GroupBtnLCT draws on 0 and 3) come before the chip overlay.
            row.transform.GetChild(3);
            LCT.GroupBtnLCT group = row.AddComponent<LCT.GroupBtnLCT>();
            group._groupType = (LCT.GroupBtnLCT.GroupType)i;
            group.ConnectButtons = rows[i];
            group.row = rows[i].Length == 3;
            group.tab = i + 1;
            return group;
        }).ToArray();
        game.betChipsController.betChips = new[] { 10, 20, 50, 100, 500 }.Select(v =>
        {
            LCT.BetChip_LCT chip = Add<Image>("chip" + v, game.betChipsController.transform).gameObject.AddComponent<LCT.BetChip_LCT>();
            chip.chipValue = v;
            return chip;
        }).ToArray();
        game.resultTxt.transform.SetParent(game.resultImg.transform);
        game.winDialogTxt.transform.SetParent(game.winDialog.transform);
        game.numberIcons = Enumerable.Range(1, 10).Select(n => new Sprite { name = "number" + n }).ToArray();
        game.gameObject.SetActive(false);
    }
}
