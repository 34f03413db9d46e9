using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The info panel (job 9), opened from the game of TicketRoom: InfoPanel on a printer device and
    /// InfoPanelNormal on a normal one, with their history pages, ticket details, dates, results,
    /// unclaimed and summary tabs, over the tickets the server holds from earlier today and yesterday.
    /// </summary>
    public class InfoPanelTests
    {
        [Fact]
        public void APrinterPagesItsHistoryAndShowsDetailsDatesResultsUnclaimedAndSummary()
        {
            const string P = TicketRoom.Printer;
            using (Session s = new Session(40))
            {
                // 150 won, unclaimed tickets today (ids 1-150), 3 lost ones yesterday (201-203).
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 1, 150, DateTime.Now.AddMinutes(-10), 10, 100));
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 201, 3, DateTime.Today.AddDays(-1).AddHours(12), 30, 0));
                // And 2 won, unclaimed ones the day before (301-302).
                DateTime before = DateTime.Today.AddDays(-2);
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 301, 2, before.AddHours(12), 10, 100));
                s.Start();
                TicketRoom.Open(s, "printer", 30);
                TicketRoom.OpenInfoPanel(s);

                // Newest first, 100 a page.
                s.WaitUntil(() => TicketRoom.Rows(s, P + "gameHistoryCont", "H").Count == 100, 10, "the first page");
                Assert.Contains("150H", TicketRoom.Rows(s, P + "gameHistoryCont", "H"));
                Assert.Equal("1", s.Text(P + "historyPageControl/pageNumberTxt"));
                Assert.Equal("1000", s.Text(P + "playTotalT"));
                Assert.Equal("10000", s.Text(P + "wonTotalT"));
                Assert.Equal("PENDING", s.Text(P + "gameHistoryCont/0/0/150H/ClaimTxt"));
                // Days picked on the calendars but not viewed yet leave the pages on today.
                DateTime yesterday = DateTime.Today.AddDays(-1);
                TicketRoom.Pick(s, P + "gameHistory0", yesterday);
                TicketRoom.Pick(s, P + "gameHistory1", yesterday);
                s.Do("click " + P + "historyPageControl/increaseBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, P + "gameHistoryCont", "H").Count == 50, 10, "the second page");
                Assert.Equal("2", s.Text(P + "historyPageControl/pageNumberTxt"));
                Assert.Contains("(disabled)", s.Show(P + "historyPageControl/increaseBtn")[0]);

                // A row's ticket details: its seat, stake and prize.
                s.Do("click " + P + "gameHistoryCont/0/0/7H");
                Assert.DoesNotContain("(disabled)", s.Show(P + "claimButtonGH")[0]);
                s.Do("call " + P + " InfoPanel.DetailsPressed");
                string detail = P + "betDetailsConstant/0/0/" + TicketRoom.Seat + "D/";
                Assert.Equal("10", s.Text(detail + "1"));
                Assert.Equal("100", s.Text(detail + "2"));

                s.Do("click " + P + "historyPageControl/decreaseBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, P + "gameHistoryCont", "H").Count == 100, 10, "the first page again");
                Assert.Equal("1", s.Text(P + "historyPageControl/pageNumberTxt"));

                // Yesterday's tickets, through the two history calendars (all tickets shown).
                s.Do("click " + P + "allHistory");
                s.Do("call " + P + " InfoPanel.AllHistory");
                s.Do("call " + P + " InfoPanel.viewResultPressed True");
                s.WaitUntil(() => string.Join(",", TicketRoom.Rows(s, P + "gameHistoryCont", "H")) == "203H,202H,201H", 10, "yesterday's tickets");
                Assert.Equal("NO WIN", s.Text(P + "gameHistoryCont/0/0/201H/ClaimTxt"));
                Assert.Equal("90", s.Text(P + "playTotalT"));

                // The day's draws of the room (the server holds ten before the first round).
                s.Do("click " + P + "ResultBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, P + "resultCont", "R").Count >= 10, 10, "the results");
                Assert.NotEqual("", s.Text(P + "resultCont/0/0/0R/Time"));

                // Today's won tickets not claimed yet.
                s.Do("click " + P + "unclaimedBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, P + "unclaimedCont", "H").Count == 100, 10, "the unclaimed tickets");
                Assert.Equal("1", s.Text(P + "unclaimedPageControl/pageNumberTxt"));
                Assert.DoesNotContain("(disabled)", s.Show(P + "unclaimedPageControl/increaseBtn")[0]);
                // Those of a chosen day; a claim among them refreshes the tab on the same day.
                TicketRoom.Pick(s, P + "unclaimed0", before);
                TicketRoom.Pick(s, P + "unclaimed1", before);
                s.Do("call " + P + " InfoPanel.ViewUnclaimTicketPressed");
                s.WaitUntil(() => string.Join(",", TicketRoom.Rows(s, P + "unclaimedCont", "H")) == "302H,301H", 10, "the day's unclaimed tickets");
                s.Do("click " + P + "unclaimedCont/0/0/301H");
                s.Do("call " + P + " InfoPanel.ClaimTicket");
                s.WaitUntil(() => string.Join(",", TicketRoom.Rows(s, P + "unclaimedCont", "H")) == "302H", 10, "the day's other ticket");

                // The summary of today's games, with its totals.
                s.Do("click " + P + "summaryBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, P + "summaryCont", "GS").Count == 100, 10, "the summary");
                Assert.Equal(TicketRoom.Name, s.Text(P + "summaryCont/0/0/150GS/gameNameTxt"));
                Assert.Equal("100", s.Text(P + "summaryCont/0/0/150GS/winTxt"));
                Assert.Equal("1000", s.Text(P + "summPlayTotalT"));
            }
        }

        [Fact]
        public void ANormalDevicePagesItsHistoryAndShowsDetailsResultsAndSummary()
        {
            const string N = TicketRoom.Normal;
            using (Session s = new Session(40))
            {
                s.Server.AddTickets(TicketRoom.Tickets("player", "D", 1, 120, DateTime.Now.AddMinutes(-10), 20, 200, true));
                s.Start();
                TicketRoom.Open(s, "player", 30);
                TicketRoom.OpenInfoPanel(s);

                s.WaitUntil(() => TicketRoom.Rows(s, N + "gameHistoryCont", "H").Count == 100, 10, "the first page");
                Assert.Equal("1", s.Text(N + "historyPageControl/pageNumberTxt"));
                Assert.Equal("120", s.Text(N + "gameHistoryCont/0/0/0H/ticketID"));
                Assert.Equal("2000", s.Text(N + "playTotalT"));
                s.Do("click " + N + "historyPageControl/increaseBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, N + "gameHistoryCont", "H").Count == 20, 10, "the second page");
                Assert.Equal("2", s.Text(N + "historyPageControl/pageNumberTxt"));
                Assert.Equal("20", s.Text(N + "gameHistoryCont/0/0/0H/ticketID"));

                s.Do("click " + N + "gameHistoryCont/0/0/3H");
                Assert.DoesNotContain("(disabled)", s.Show(N + "detailsBtn")[0]);
                s.Do("call " + N + " InfoPanelNormal.DetailsPressed");
                string detail = N + "betDetailsConstant/0/0/" + TicketRoom.Seat + "D/";
                Assert.Equal("20", s.Text(detail + "1"));
                Assert.Equal("200", s.Text(detail + "2"));

                // Results today, then for a day picked on the calendar.
                s.Do("click " + N + "resultBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, N + "resultCont", "R").Count >= 10, 10, "the results");
                TicketRoom.Pick(s, N + "resultCalendar", DateTime.Today.AddDays(-1));
                s.Do("call " + N + " InfoPanelNormal.viewResultPressed False");
                s.WaitUntil(() => TicketRoom.Rows(s, N + "resultCont", "R").Count == 0, 10, "no results yesterday");

                s.Do("click " + N + "summaryBtn");
                s.WaitUntil(() => TicketRoom.Rows(s, N + "summaryCont", "GS").Count == 100, 10, "the summary");
                Assert.Equal("2000", s.Text(N + "summPlayTotalT"));
            }
        }
    }
}
