namespace RT1 {
    /// <summary>
    /// The chip marker on a seat of the RT1 table (the root component of GameR.betChipPrefab). It is
    /// the RT2 marker under the RT1 name: the same seat, seatNo, chipHighLightTxt, ShowUndo and
    /// EnableChipHighlightValue, on the same child layout.
    /// </summary>
    public class ChipVPrefab : EuropeanRoulette2.BetHightlight_RT {
    }
}
