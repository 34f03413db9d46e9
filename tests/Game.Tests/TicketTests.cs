using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using GameServer.Rules;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The room the ticket, info panel and report jobs run in (TC1, "TRIPLE CHANCE TIMER"), how its
    /// board takes a stake, and the paths of the header and the info panels.
    /// </summary>
    static class TicketRoom
    {
        public const string Name = "TC1";
        public const string Game = "GameCanvas/GameTC/";
        public const string Status = Game + "txtMsg";
        public const string Balance = "UIManager/header/balChipTxt";
        public const string Header = "UIManager/header/";
        public const string Printer = "UIManager/infoPanelContainer/printerPanel/";
        public const string Normal = "UIManager/infoPanelContainer/normalPanel/";
        /// <summary>A single seat of the board (its bets are sent with no group).</summary>
        public const string Seat = "8", Group = null;
        /// <summary>A draw that pays the seat, and one that does not.</summary>
        public const string Win = "008", Loss = "123";

        /// <summary>Logs in, opens the room and waits for a round with at least secondsLeft to bet.</summary>
        public static void Open(Session s, string user, int secondsLeft)
        {
            s.Login(user);
            s.WaitActive("UIManager/lobby/tab1/" + Name, 30);
            s.Do("click " + Name);
            s.WaitText(Game + "txtTimer", t => t.Length == 5 && int.Parse(t.Substring(3)) >= secondsLeft, 30);
        }

        public static void Stake(Session s, string seat, int chips)
        {
            s.Do("call " + Game + "singleBetContainer/" + seat + " UISetup.numberSelection");
            s.Do("type " + Game + "singleBetContainer/" + seat + "/input " + chips);
        }

        /// <summary>Saves the staked board as a ticket and gives its id.</summary>
        public static string Bet(Session s)
        {
            s.Do("click " + Game + "betBtn");
            string msg = s.WaitText(Status, t => t.StartsWith(Constants.TICKET_SAVED), 10);
            return msg.Substring(Constants.TICKET_SAVED.Length);
        }

        public static void OpenInfoPanel(Session s)
        {
            s.WaitUntil(() => !s.Show(Game + "infoBtn").Any(l => l.Contains("(disabled)")), 30, "the info button");
            s.Do("click " + Game + "infoBtn");
        }

        /// <summary>The rows (objects named id + suffix) under a list's scroll content.</summary>
        public static List<string> Rows(Session s, string list, string suffix)
        {
            string content = list + "/0/0/";
            return s.Show(list).Where(l => l.StartsWith(content) && l.IndexOf('/', content.Length) < 0 && l.EndsWith(suffix))
                .Select(l => l.Substring(content.Length)).ToList();
        }

        /// <summary>
        /// On the open printer panel, once a ticket waits for its claim: claims today's tickets and
        /// checks that the claim slip printed holds ticket.
        /// </summary>
        public static void ClaimTodayAndSeeItPrinted(Session s, string ticket)
        {
            s.WaitUntil(() => s.Show(Printer + "gameHistoryCont").Any(l => l.Contains("PENDING")), 10, "the ticket pending");
            Pick(s, Printer + "gameHistory0", DateTime.Today);
            Pick(s, Printer + "gameHistory1", DateTime.Today);
            s.Do("call " + Printer + " InfoPanel.AllClaimTicket");
            s.WaitUntil(() => s.Printed.Contains("CLAIM RECEIPT"), 10, "the claim slip");
            Assert.Contains("Ticket ID : " + ticket, s.Printed.Substring(s.Printed.IndexOf("CLAIM RECEIPT")));
        }

        /// <summary>Picks a day on a calendar, turning its month back first if the day is in the one before.</summary>
        public static void Pick(Session s, string calendar, DateTime day)
        {
            if (day.Month != DateTime.Now.Month) s.Do("click " + calendar + "/previousMonthBtn");
            s.Do("call " + calendar + " CalendarController.OnDateItemClick " + day.Day);
        }

        /// <summary>Drawn tickets of an earlier round: one seat staked with chips, which won win.</summary>
        public static List<TicketRecord> Tickets(string user, string device, int firstId, int count, DateTime time, int chips, double win, bool claimed = false)
        {
            return Enumerable.Range(firstId, count).Select(id => new TicketRecord
            {
                TicketId = id,
                User = user,
                Room = Name,
                GameId = 5000 + id,
                Device = device,
                Timer = 2,
                TicketTime = time,
                SpinTime = time.AddSeconds(30),
                Lines = new List<BetLine> { new BetLine(Seat, Group, chips) { Win = win } },
                Drawn = true,
                LuckyNo = win > 0 ? Win : Loss,
                WinChips = win,
                Claimed = claimed,
                StartChips = 10000,
                EndChips = 10000 - chips,
            }).ToList();
        }
    }

    /// <summary>
    /// Tickets on a printer device (job 8), in the room of TicketRoom: a saved bet shows its id and
    /// prints; it is cancelled from the info panel with a refund and a cancel slip; a won ticket is
    /// claimed by id from the header's claim popup (bad ids get INVALID CLAIM) and reprinted; the
    /// day's won tickets are claimed at once and each printed; auto claim goes on and off.
    /// </summary>
    public class TicketTests
    {
        const string P = TicketRoom.Printer;

        [Fact]
        public void ASavedTicketIsCancelledWithARefundAndACancelSlip()
        {
            using (Session s = new Session(30).Start())
            {
                TicketRoom.Open(s, "printer", 20);
                TicketRoom.Stake(s, TicketRoom.Seat, 40);
                string id = TicketRoom.Bet(s);
                Assert.Equal("9960", s.Text(TicketRoom.Balance));
                s.WaitUntil(() => s.Printed.Contains("BET RECEIPT") && s.Printed.Contains("Ticket ID : " + id), 10, "the bet slip");

                TicketRoom.OpenInfoPanel(s);
                s.WaitUntil(() => TicketRoom.Rows(s, P + "gameHistoryCont", "H").Contains(id + "H"), 10, "the ticket in the history");
                // A ticket of the round not drawn yet can be cancelled, not claimed.
                s.Do("click " + P + "gameHistoryCont/0/0/" + id + "H");
                Assert.DoesNotContain("(disabled)", s.Show(P + "cancelButtonGH")[0]);
                Assert.Contains("(disabled)", s.Show(P + "claimButtonGH")[0]);
                s.Do("call " + P + " InfoPanel.DeleteTicket");

                s.WaitText(TicketRoom.Status, t => t == Constants.TICKET_CANCELED, 10);
                s.WaitText(TicketRoom.Balance, t => t == "10000", 5);
                string slip = Slip(s, "CANCEL RECEIPT");
                Assert.Contains("Ticket ID : " + id, slip);
                Assert.Contains("Total Play : 40", slip);
                Assert.Contains("CANCELLED", slip);
            }
        }

        [Fact]
        public void AWonTicketIsClaimedByIdFromTheHeaderAndReprinted()
        {
            using (Session s = new Session(30))
            {
                s.Server.AddTickets(TicketRoom.Tickets("printer", "P", 501, 1, DateTime.Now.AddMinutes(-5), 10, 100));
                s.Start();
                TicketRoom.Open(s, "printer", 20);
                string popup = TicketRoom.Header + "ClaimPopup/";

                // An empty id sends nothing (the popup's own check); a non-numeric one is refused
                // here; an id the server does not know, by its answer 0.
                s.Do("call UIManager UIManager.UpdateStatusMsg \"\"");
                s.Do("call " + popup + " ClaimPopUp.Claim");
                Assert.Equal("", s.Text(TicketRoom.Status));
                s.Do("type " + popup + "ticketID 5O1");
                s.Do("call " + popup + " ClaimPopUp.Claim");
                Assert.Equal(Constants.INVALID_CLAIM, s.Text(TicketRoom.Status));
                s.Do("call UIManager UIManager.UpdateStatusMsg \"\"");
                s.Do("type " + popup + "ticketID 99999");
                s.Do("call " + popup + " ClaimPopUp.Claim");
                s.WaitText(TicketRoom.Status, t => t == Constants.INVALID_CLAIM, 10);
                Assert.Equal("10000", s.Text(TicketRoom.Balance));

                // The info panel loads the day's tickets; the won one waits for its claim.
                TicketRoom.OpenInfoPanel(s);
                s.WaitText(P + "gameHistoryCont/0/0/501H/ClaimTxt", t => t == "PENDING", 10);
                s.Do("click " + P + "gameHistoryCont/0/0/501H");
                s.Do("call " + P + " InfoPanel.PrintTicket");
                string reprint = Slip(s, "REPRINT");
                Assert.Contains("Ticket ID : 501", reprint);
                Assert.Contains("Win : 100", reprint);

                s.Do("type " + popup + "ticketID 501");
                s.Do("call " + popup + " ClaimPopUp.Claim");
                s.WaitText(TicketRoom.Status, t => t == Constants.TICKET_CLAIMED, 10);
                s.WaitText(TicketRoom.Balance, t => t == "10100", 5);
                Assert.DoesNotContain("(disabled)", s.Show(TicketRoom.Header + "claimBtn")[0]);
                string slip = Slip(s, "CLAIM RECEIPT");
                Assert.Contains("Ticket ID : 501", slip);
                Assert.Contains("CLAIMED", slip);
            }
        }

        [Fact]
        public void TheDaysWonTicketsAreClaimedAtOnceAndEachPrinted()
        {
            using (Session s = new Session(25).Start())
            {
                TicketRoom.Open(s, "printer", 20);
                TicketRoom.Stake(s, TicketRoom.Seat, 10);
                string first = TicketRoom.Bet(s);
                TicketRoom.Stake(s, TicketRoom.Seat, 20);
                string second = TicketRoom.Bet(s);
                s.Server.ForceResult(TicketRoom.Name, TicketRoom.Win);

                // After the draw both tickets wait for their claim (a single seat pays 9 times).
                s.WaitText(TicketRoom.Game + "Result", t => t == TicketRoom.Win, 30);
                TicketRoom.OpenInfoPanel(s);
                s.WaitText(P + "gameHistoryCont/0/0/" + second + "H/ClaimTxt", t => t == "PENDING", 10);
                string win = s.Text(P + "gameHistoryCont/0/0/" + first + "H/WonTxt");
                Assert.Contains(win, new[] { "90", "180" });
                TicketRoom.Pick(s, P + "gameHistory0", DateTime.Today);
                TicketRoom.Pick(s, P + "gameHistory1", DateTime.Today);
                s.Do("call " + P + " InfoPanel.AllClaimTicket");

                s.WaitText(TicketRoom.Status, t => t == Constants.ALL_TICKETS_CLAIMED, 10);
                int won = int.Parse(win) * 3;
                s.WaitText(TicketRoom.Balance, t => t == (9970 + won).ToString(), 5);
                s.WaitUntil(() => s.Printed.Contains("CLAIM RECEIPT 2"), 10, "both claim slips");
                Assert.Contains("Ticket ID : " + first, Slip(s, "CLAIM RECEIPT 1") + Slip(s, "CLAIM RECEIPT 2"));
                Assert.Contains("Ticket ID : " + second, Slip(s, "CLAIM RECEIPT 1") + Slip(s, "CLAIM RECEIPT 2"));
            }
        }

        [Fact]
        public void AutoClaimGoesOnAndOffAndItsCheckboxComesBack()
        {
            using (Session s = new Session(30).Start())
            {
                TicketRoom.Open(s, "printer", 20);
                string box = TicketRoom.Header + "autoClaimCheckBox";
                foreach (bool on in new[] { true, false })
                {
                    // The checkbox is clicked; the scene hands the click on to UIManager.AutoClaimT.
                    s.Do("click " + box);
                    s.Do("call UIManager UIManager.AutoClaimT");
                    s.WaitText(TicketRoom.Status, t => t == (on ? "AUTO CLAIM ENABLED" : "AUTO CLAIM DISABLED"), 10);
                    string state = s.Show(box)[0];
                    Assert.EndsWith(on ? "[on]" : "[off]", state);
                }
                Assert.DoesNotContain("(disabled)", s.Show(box)[0]);
            }
        }

        /// <summary>The printed receipt under a title (waits for it).</summary>
        static string Slip(Session s, string title)
        {
            s.WaitUntil(() => s.Printed.Contains(title + "\n"), 10, "the slip " + title);
            string printed = s.Printed;
            int start = printed.LastIndexOf(title + "\n");
            int end = printed.IndexOf(Printing.ReceiptPrinter.CutLine, start);
            return printed.Substring(start, end - start);
        }
    }
}
