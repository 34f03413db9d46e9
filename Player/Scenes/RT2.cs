using System.Collections.Generic;
using System.Linq;
using EuropeanRoulette2;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "GameR6" of RT2 (European roulette, room RT6): the number cells "0".."36", the group
/// bets (splits, streets, corners, lines, dozens, columns and even chances, each named by its kind
/// and numbers), the chip marker prefab, the chip tray, the past draws, the bonus reel's stops and
/// the number calls.
/// </summary>
static partial class Program
{
    static partial void BuildRT2(GameR game)
    {
        // Saved inactive: the bet buttons start once UIManager has the game and shows it.
        game.gameObject.SetActive(false);

        GameObject prefab = new GameObject("betHighlightPrefab");
        prefab.SetActive(false);
        prefab.AddComponent<Image>();
        Add<Text>("value", prefab.transform);
        Text label = Add<Text>("text", Add<Image>("label", prefab.transform).transform);
        prefab.AddComponent<BetHightlight_RT>().chipHighLightTxt = label;
        game.betHighlightPrefab = prefab;

        Transform table = new GameObject("table").transform;
        table.SetParent(game.transform);
        for (int n = 0; n <= 36; n++)
            Add<Button_RT>(n.ToString(), table).red = RouletteRed.Contains(n);

        Transform groups = new GameObject("groups").transform;
        groups.SetParent(game.transform);
        void Group(string name, IEnumerable<int> numbers)
        {
            Add<GroupButton_RT>(name, groups).ConnectButtons = numbers.Select(n => n.ToString()).ToArray();
        }
        void Near(string kind, params int[] numbers)
        {
            Group(kind + " " + string.Join("-", numbers), numbers);
        }
        for (int n = 1; n <= 3; n++) Near("split", 0, n);
        for (int n = 1; n <= 36; n++)
        {
            if (n % 3 != 0) Near("split", n, n + 1);
            if (n <= 33) Near("split", n, n + 3);
            if (n % 3 == 1) Near("street", n, n + 1, n + 2);
            if (n % 3 != 0 && n <= 32) Near("corner", n, n + 1, n + 3, n + 4);
            if (n % 3 == 1 && n <= 31) Near("line", n, n + 1, n + 2, n + 3, n + 4, n + 5);
        }
        IEnumerable<int> all = Enumerable.Range(1, 36);
        for (int d = 1; d <= 3; d++)
        {
            Group("dozen " + d, all.Skip(12 * (d - 1)).Take(12));
            Group("column " + d, all.Where(n => n % 3 == d % 3));
        }
        Group("red", all.Where(RouletteRed.Contains));
        Group("black", all.Where(n => !RouletteRed.Contains(n)));
        Group("odd", all.Where(n => n % 2 == 1));
        Group("even", all.Where(n => n % 2 == 0));
        Group("1-18", all.Take(18));
        Group("19-36", all.Skip(18));

        int[] values = { 10, 20, 50, 100, 500, 1000 };
        game.betChipsController.betChips = values.Select(v =>
        {
            Transform chip = Add<Image>("chip" + v, game.betChipsController.transform).transform;
            Add<Image>("coin", chip);
            Add<Image>("glow", chip);
            BetChip_RT betChip = chip.gameObject.AddComponent<BetChip_RT>();
            betChip.chips = v;
            return betChip;
        }).ToArray();

        game.historyTxt = TextsDC("historyTxt", 10, game.transform);
        game.bonusSlot.pos = new[] { 0, -100, -200, -300, -400 };
        game.GetComponent<AudioManager_RT>().numberClips = Enumerable.Range(0, 37).Select(n => new AudioClip { name = "number" + n }).ToArray();
    }
}
