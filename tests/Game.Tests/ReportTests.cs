using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The day report (job 10), the report tab of the info panel: Report on a printer device (shown
    /// and printed) and ReportNormal on a normal one, for today and for a range of days.
    /// </summary>
    public class ReportTests
    {
        [Fact]
        public void APrinterShowsAndPrintsTodaysTotalsAndARange()
        {
            const string R = TicketRoom.Printer + "reportTab/";
            using (Session s = new Session(40))
            {
                // Today: 4 tickets of 10, each won 100, one of them claimed. Yesterday: 2 lost of 30.
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 1, 3, DateTime.Now.AddMinutes(-10), 10, 100));
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 4, 1, DateTime.Now.AddMinutes(-10), 10, 100, true));
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 5, 2, DateTime.Today.AddDays(-1).AddHours(12), 30, 0));
                // The tickets are added before Start, so the server already holds them when the
                // program logs in and asks for the report.
                s.Start();
                TicketRoom.Open(s, "printer", 30);
                TicketRoom.OpenInfoPanel(s);
                s.Do("click " + TicketRoom.Printer + "ReportBtn");

                s.WaitText(R + "bet", t => t == "40", 10);
                // The 4 tickets that each won 100 make 400.
                Assert.Equal("400", s.Text(R + "win"));
                Assert.Equal("100", s.Text(R + "claim"));
                // Unclaimed is win minus claim, 400 − 100 = 300, and it is shown inside blue color
                // markup.
                Assert.Equal("<color=blue>300</color>", s.Text(R + "unclaim"));
                // The end point is sale minus claim, not sale minus win: 40 − 100 = −60.
                Assert.Equal("-60", s.Text(R + "endPoint"));
                s.Do("call " + R + " Report.PrintReport");
                s.WaitUntil(() => s.Printed.Contains("RETAILER SALE REPORT"), 10, "the printed report");
                Assert.Contains("For Amusement Only", s.Printed);
                Assert.Contains("Retailer Name : printer", s.Printed);
                // The printed lines follow each other in this order, joined by single newlines.
                Assert.Contains("Sale Point : 40\nWin Point : 400\nClaim Point : 100", s.Printed);

                // Yesterday alone: picking a day clears the totals until they are asked for.
                DateTime yesterday = DateTime.Today.AddDays(-1);
                TicketRoom.Pick(s, R + "gameHistory0", yesterday);
                TicketRoom.Pick(s, R + "gameHistory1", yesterday);
                // The printer panel shows the cleared total as "0".
                Assert.Equal("0", s.Text(R + "bet"));
                s.Do("call " + R + " Report.OnViewReultPresed");
                s.WaitText(R + "bet", t => t == "60", 10);
                Assert.Equal("0", s.Text(R + "win"));
                s.Do("call " + R + " Report.PrintReport");
                s.WaitUntil(() => s.Printed.Contains("Sale Point : 60"), 10, "the range's printed report");
                // Both printed dates use the dd-MM-yyyy form, and a one-day range prints the same
                // day twice.
                Assert.Contains("From Date : " + yesterday.ToString("dd-MM-yyyy") + "\nTo Date : " + yesterday.ToString("dd-MM-yyyy"), s.Printed);
            }
        }

        [Fact]
        public void ANormalDeviceShowsTodaysTotalsAndARange()
        {
            const string R = TicketRoom.Normal + "reportPanel/";
            using (Session s = new Session(40))
            {
                s.Server.AddTickets(TicketRoom.Tickets("player", "D", 1, 5, DateTime.Now.AddMinutes(-10), 20, 50, true));
                s.Server.AddTickets(TicketRoom.Tickets("player", "D", 6, 1, DateTime.Today.AddDays(-2).AddHours(12), 70, 0));
                s.Start();
                TicketRoom.Open(s, "player", 30);
                TicketRoom.OpenInfoPanel(s);
                s.Do("click " + TicketRoom.Normal + "reportBtn");

                s.WaitText(R + "bet", t => t == "100", 10);
                Assert.Equal("250", s.Text(R + "win"));
                Assert.Equal("250", s.Text(R + "claim"));
                // The same rule holds here: 5 × 20 = 100 sold, all 250 of the wins claimed, so 100
                // − 250 = −150.
                Assert.Equal("-150", s.Text(R + "endPoint"));

                // From two days ago to today.
                TicketRoom.Pick(s, R + "gameHistory0", DateTime.Today.AddDays(-2));
                TicketRoom.Pick(s, R + "gameHistory1", DateTime.Today);
                // Unlike the printer panel, the normal panel clears the total to an empty text.
                Assert.Equal("", s.Text(R + "bet"));
                s.Do("click " + R + "reportViewBtn");
                // 170 is today's 100 plus the one 70 ticket from two days ago, and that ticket won
                // nothing, so the win stays 250.
                s.WaitText(R + "bet", t => t == "170", 10);
                Assert.Equal("250", s.Text(R + "win"));
            }
        }
    }
}
