using System.Linq;
using UnityEngine;

/// <summary>
/// LC12_1's scene ("GameLC12_1"): twelve seats "01" to "12" in three rows of four, a group button
/// per row (R1, R2, R3), the chips and the number icons of the result.
/// </summary>
static partial class Program
{
    static partial void BuildLC12_1(LC12.GameLC12 game)
    {
        game.gameName = "DUS KA DUM TIMER";
        Transform chips = Placeholder("chips", game.transform).transform;
        game.selectedChip = new[] { 10, 50, 100, 500, 1000 }.Select(value =>
        {
            LC12.BetChip_LC chip = Placeholder("chip" + value, chips).AddComponent<LC12.BetChip_LC>();
            chip.chips = value;
            return chip.gameObject;
        }).ToArray();

        Transform seats = Placeholder("seats", game.transform).transform;
        for (int n = 1; n <= 12; n++)
            Placeholder(n.ToString("00"), seats).AddComponent<LC12.ButtonLC12>().valueTxt.text = "Play";
        for (int row = 0; row < 3; row++)
        {
            LC12.GroupBtnLC group = Placeholder("R" + (row + 1), game.rowButtonPanel).AddComponent<LC12.GroupBtnLC>();
            group._groupType = (LC12.GroupBtnLC.GroupType)row;
            group.tab = row;
            // A group of four seats (GroupBtnLC checks three for a row, four otherwise).
            group.row = false;
            group.ConnectButtons = Enumerable.Range(row * 4 + 1, 4).Select(n => n.ToString("00")).ToArray();
        }
        game.winDialogTxt.transform.SetParent(game.winDialog.transform);
        game.numberIcons = Enumerable.Range(1, 12).Select(n => new Sprite { name = n.ToString("00") }).ToArray();
        // The scene holds the game inactive until UIManager has called InitGame
        // (UIManager.WaitForSceneLoad); seats and groups register themselves in Start.
        game.gameObject.SetActive(false);

        // A child that the scene stand-in fills as the game asks (children, components).
        static GameObject Placeholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            go.transform.SetParent(parent);
            return go;
        }
    }
}
