using UnityEngine;

/// <summary>
/// The ticket parts of the "wheel" scene: the header's claim popup, each calendar and pager of the
/// info panels and their report tabs as an object of its own (the scene stand-in would hand every such
/// field the first calendar or pager it finds), and the results' bonus sprites.
/// </summary>
static partial class Program
{
    static void BuildTickets(UIManager ui)
    {
        ui.header.ClaimPopup.AddComponent<ClaimPopUp>();
        InfoPanel printer = ui.infoPanelContainer.printerPanel;
        Own<CalendarController>(printer, "gameHistory0", "gameHistory1", "unclaimed0", "unclaimed1");
        Own<PageControl>(printer, "unclaimedPageControl", "resultPageControl", "summaryPageControl");
        Own<CalendarController>(printer.reportTab.GetComponent<Report>(), "gameHistory0", "gameHistory1");
        InfoPanelNormal normal = ui.infoPanelContainer.normalPanel;
        Own<CalendarController>(normal, "resultCalendar");
        Own<PageControl>(normal, "historyPageControl", "resultPageControl", "summaryPageControl");
        Own<CalendarController>(normal.reportPanel.GetComponent<ReportNormal>(), "gameHistory0", "gameHistory1");
        // The results' bonus badge: one sprite a multiplier, 1x and 2x.
        printer.powerSpinImages.bonusSprites = normal.powerSpinImages.bonusSprites = new[] { new Sprite { name = "1x" }, new Sprite { name = "2x" } };
    }

    /// <summary>Gives each named field of the owner a new T on a placeholder child named after it.</summary>
    static void Own<T>(Component owner, params string[] fields) where T : Component
    {
        foreach (string field in fields)
        {
            GameObject go = new GameObject(field);
            go.isPlaceholder = true;
            go.transform.SetParent(owner.transform);
            owner.GetType().GetField(field).SetValue(owner, go.GetComponent<T>());
        }
    }
}
