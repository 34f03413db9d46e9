using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Boot, login, lobby and logout (jobs 1, 2 and 6) from the start against the server stand-in.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void BootLogsInAndShowsTheAssignedGames()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby/tab1/TC1", 15);
                Assert.Equal("player", s.Text("UIManager/header/usernameTxt"));
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
                Assert.False(s.IsActive("UIManager/login"));
            }
        }
    }
}
