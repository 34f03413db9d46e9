/*
 * Checks lobby extras and boot paths through Session options: bulletinActive decides whether the
 * bulletin board is drawn opaque or transparent, a PlayerPrefs record written before Start decides
 * whether the tutorial plays, a stopped server makes the loader report the failed connection, and
 * a serverVersion differing from the one passed to Start makes the loader save an executable
 * beside the session folder.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The bulletin board, the tutorial and the updater (jobs 11-13); a boot that cannot reach the
    /// version service (job 1).
    /// </summary>
    public class LobbyExtrasTests
    {
        [Fact]
        public void TheBulletinShowsTheServersMessageAndHidesWhenInactive()
        {
            using (Session s = new Session(bulletinActive: true).Start())
            {
                s.Login();
                s.WaitText("UIManager/bulletinBoard/message", t => t.StartsWith("Welcome"), 15);
                // Show lists the element itself first; the inactive case below differs only by the
                // (transparent) marker while the message still arrives.
                Assert.Equal("UIManager/bulletinBoard", s.Show("UIManager/bulletinBoard").First());
            }
            using (Session s = new Session(bulletinActive: false).Start())
            {
                s.Login();
                s.WaitText("UIManager/bulletinBoard/message", t => t.StartsWith("Welcome"), 15);
                Assert.Equal("UIManager/bulletinBoard (transparent)", s.Show("UIManager/bulletinBoard").First());
            }
        }

        [Fact]
        public void TheTutorialPlaysOnAFirstLoginAndNotAfterTenPlays()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitUntil(() => File.Exists(s.PlayerPrefsFile) && File.ReadAllText(s.PlayerPrefsFile).Contains("\\u0022tutorailPlayed\\u0022:1"), 15, "the tutorial to count its play");
            }
            using (Session s = new Session())
            {
                // Written before Start so the program boots with tutorailPlayed at 10; the checks
                // below show the tutorial stays inactive and the count is not raised.
                File.WriteAllText(s.PlayerPrefsFile, "{\"com.betting.terminal\": \"{\\\"userName\\\":\\\"\\\",\\\"passWord\\\":\\\"\\\",\\\"rememberMe\\\":false,\\\"printTicket\\\":false,\\\"printClaimTicket\\\":true,\\\"printCancelTicket\\\":true,\\\"muteB\\\":true,\\\"printGame\\\":false,\\\"timerType\\\":2,\\\"tutorailPlayed\\\":10,\\\"date\\\":\\\"01/01/2000 00:00:00\\\"}\"}");
                s.Start().Login();
                s.WaitActive("UIManager/lobby", 15);
                Assert.False(s.IsActive("UIManager/lobby/tutorialManager"));
                Assert.Contains("\\u0022tutorailPlayed\\u0022:10", File.ReadAllText(s.PlayerPrefsFile));
            }
        }

        [Fact]
        public void ABootWithoutTheServerSaysSo()
        {
            using (Session s = new Session())
            {
                s.Server.Stop();
                s.Start().WaitText("Loader/progressText", t => t == "Error Connecting to server", 15);
            }
        }

        [Fact]
        public void AVersionMismatchDownloadsTheUpdate()
        {
            using (Session s = new Session(serverVersion: "2.0").Start("1.0"))
            {
                s.WaitText("Loader/updatePanel/text", t => t == "Saved in disk", 15);
                Assert.False(s.IsActive("UIManager"));
                // Single fails the test on zero or several .exe files named after the session
                // folder in its parent; MZ is the header of a Windows executable, and deleting it
                // keeps later runs to exactly one match.
                string saved = Directory.GetFiles(Path.GetDirectoryName(s.Folder), Path.GetFileName(s.Folder) + "*.exe").Single();
                Assert.StartsWith("MZ", File.ReadAllText(saved));
                File.Delete(saved);
            }
        }
    }
}
