using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HR1;

/// <summary>
/// HR1 ("HORSE RACE TIMER", scene GameTez): ten horses and their seats, named by the last digit of
/// the horse number ("1".."9", and "0" for horse 10, so the odd and even seats are the odd and even
/// horses), the chip row, the horses on the track and a few score card slots.
/// </summary>
static partial class Program
{
    static partial void BuildHR1(GameTez game)
    {
        game.gameName = "HORSE RACE TIMER";
        game.horselist = Enumerable.Range(1, 10).Select(n => new HorseData { horseName = "HORSE " + n }).ToArray();
        game.betButton = game.horselist.Select((h, i) => Add<Button_TZ>(((i + 1) % 10).ToString(), game.bettingSection.transform)).ToArray();
        game.trackSection.horses = game.horselist.Select((h, i) =>
        {
            Horse horse = Add<Horse>("horse" + (i + 1), game.trackSection.transform);
            horse.transform.localPosition = new Vector3(0, -60 * i, 0);
            return horse;
        }).ToArray();
        game.betChipsController.betChips = new[] { 10, 20, 50, 100, 500 }.Select(v =>
        {
            BetChip_TZ chip = Add<Image>("chip" + v, game.betChipsController.transform).gameObject.AddComponent<BetChip_TZ>();
            chip.chipValue = v;
            Add<Image>("spin", chip.transform);
            return chip;
        }).ToArray();
        game.scoreCard.gamehistoryObjs = Enumerable.Range(1, 5).Select(i =>
        {
            Transform slot = Add<Image>("slot" + i, game.scoreCard.transform).transform;
            Add<Text>("number", slot);
            Add<Text>("time", slot);
            return slot;
        }).ToArray();
    }
}
