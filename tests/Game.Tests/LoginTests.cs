/*
 * Runs login-side flows end to end through Session, which starts the program, types and clicks by
 * path, and exposes the server for faults such as dropped connections and lag. Users carry fixed
 * setups the assertions rely on: lobbyonly sees only its own games and expired must change its
 * password before entering. ChangePassword fills and submits the password dialog for two tests,
 * and the remember-me test reuses one session folder so the saved PlayerPrefs file carries into a
 * second run.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Boot, login, password, sign-up, settings, logout, exit and the lost connection (jobs 1-6 and 14),
    /// from the start against the server stand-in.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void LoginShowsOnlyTheUsersGamesInTheLobby()
        {
            using (Session s = new Session().Start())
            {
                s.Login("lobbyonly");
                s.WaitActive("UIManager/lobby/tab1/TC1", 15);
                // STW1 is a game this user lacks, so its tile stays hidden while TC1 shows.
                Assert.False(s.IsActive("UIManager/lobby/tab1/STW1"));
                Assert.Equal("lobbyonly", s.Text("UIManager/header/usernameTxt"));
                Assert.Equal("10000", s.Text("UIManager/header/balChipTxt"));
                Assert.False(s.IsActive("UIManager/login"));
            }
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            using (Session s = new Session().Start())
            {
                s.Login("player", "wrong");
                // Any non-empty error counts, since the text is whatever the server sends.
                s.WaitText("UIManager/login/loginErrorTxt", t => t.Length > 0, 10);
                Assert.True(s.IsActive("UIManager/login"));
                Assert.False(s.IsActive("UIManager/lobby"));
            }
        }

        [Fact]
        public void ExpiredPasswordIsChangedThroughThePasswordDialog()
        {
            using (Session s = new Session().Start())
            {
                s.Login("expired", "old");
                s.WaitActive("UIManager/passwordDialog", 10);
                // Mismatched new and confirm fields are refused with no server reply, so the
                // message is read at once; the wrong old password below needs the server and is
                // awaited.
                ChangePassword(s, "old", "new1", "new2");
                Assert.Equal("Confirm password is not same as current password!", s.Text("UIManager/passwordDialog/msgTxt"));
                ChangePassword(s, "bad", "new1", "new1");
                s.WaitText("UIManager/alertDialog/messageTxt", t => t == "Incorrect old password.", 10);
                ChangePassword(s, "old", "new1", "new1");
                s.WaitText("UIManager/alertDialog/messageTxt", t => t == "Password Changed", 10);
                Assert.False(s.IsActive("UIManager/passwordDialog"));
                // The new password works at once for a fresh login.
                s.Login("expired", "new1");
                s.WaitActive("UIManager/lobby", 10);
            }
        }

        [Fact]
        public void PasswordChangeRefusesAnEmptyFieldAndAWrongCurrentPassword()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
                // Opened from the header for a logged-in user; its messages differ from the
                // expired-password flow above.
                s.Do("call UIManager/header Header.OnPasswordChange");
                // Empty new fields are refused before the current password is checked.
                ChangePassword(s, "secret", "", "");
                Assert.Equal("Password can't be empty!", s.Text("UIManager/passwordDialog/msgTxt"));
                ChangePassword(s, "nope", "next", "next");
                s.WaitText("UIManager/alertDialog/messageTxt", t => t == "Please check your current password!", 10);
                ChangePassword(s, "secret", "next", "next");
                s.WaitText("UIManager/alertDialog/messageTxt", t => t == "Your password has been changed SUCCESSFULLY!", 10);
                Assert.False(s.IsActive("UIManager/passwordDialog"));
            }
        }

        /// <summary>
        /// Fills all three fields then presses OK; local checks answer in msgTxt, server replies in
        /// the alert dialog.
        /// </summary>
        static void ChangePassword(Session s, string current, string next, string confirm)
        {
            s.Do("type UIManager/passwordDialog/currentPassInput " + current);
            s.Do("type UIManager/passwordDialog/newPassInput " + next);
            s.Do("type UIManager/passwordDialog/confirmPassInput " + confirm);
            s.Do("click UIManager/passwordDialog/okBtn");
        }

        [Fact]
        public void SignUpChecksTheFormThenLogsTheNewUserIn()
        {
            using (Session s = new Session().Start())
            {
                s.WaitForLogin();
                s.Do("call UIManager/login LoginController.OnSignUp");
                // Submitting the empty form is refused first for the missing username.
                s.Do("click UIManager/signupPanel/signupBtn");
                Assert.Equal("Please Enter Username", s.Text("UIManager/signupPanel/msgTxt"));
                s.Do("type UIManager/signupPanel/userNameInput newbie");
                s.Do("type UIManager/signupPanel/passwordInput pw");
                // 31-02 is not a real date, so the form refuses it though the format matches.
                s.Do("type UIManager/signupPanel/dobInput 31-02-1990");
                s.Do("click UIManager/signupPanel/signupBtn");
                Assert.Equal("Enter valid Date of Birth", s.Text("UIManager/signupPanel/msgTxt"));
                s.Do("type UIManager/signupPanel/dobInput 01-02-1990");
                // newbie.example is refused as an email; the address with a mail domain below
                // passes.
                s.Do("type UIManager/signupPanel/emailInput newbie.example");
                s.Do("click UIManager/signupPanel/signupBtn");
                Assert.Equal("Enter valid Email", s.Text("UIManager/signupPanel/msgTxt"));
                s.Do("type UIManager/signupPanel/emailInput newbie@mail.example");
                s.Do("click UIManager/signupPanel/signupBtn");
                // A valid form logs the new user straight in, so the header shows its name.
                s.WaitText("UIManager/header/usernameTxt", t => t == "newbie", 10);
                Assert.False(s.IsActive("UIManager/signupPanel"));
            }
        }

        [Fact]
        public void RememberMeAndTheSettingsAreKeptAcrossARestart()
        {
            // Declared outside the first session so the second can start on the same folder and
            // read what the first saved.
            string folder;
            using (Session s = new Session().Start())
            {
                folder = s.Folder;
                s.WaitForLogin();
                s.Do("click UIManager/login/rememberToggle");
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
                s.Do("click UIManager/settingsBtn");
                // Slider value 1 is saved as timerType 4 (checked below), so the stored number is
                // not the slider position.
                s.Do("call UIManager/settingsPanel/timerType Slider.set_value 1");
                s.Do("click UIManager/settingsPanel/muteBtn");
                s.Do("click UIManager/settingsPanel/closeBtn");
                s.Show();
            }
            using (Session s = new Session(folder: folder).Start())
            {
                s.WaitForLogin();
                // The name field is refilled from the saved record after the restart.
                Assert.Equal("UIManager/login/nameInput = [player]", s.Show("UIManager/login/nameInput").Single());
                Assert.Equal("UIManager/login/rememberToggle [on]", s.Show("UIManager/login/rememberToggle").Single());
                s.Do("click UIManager/settingsBtn");
                Assert.Equal("UIManager/settingsPanel/timerType [value 1]", s.Show("UIManager/settingsPanel/timerType").Single());
                string saved = File.ReadAllText(s.PlayerPrefsFile);
                Assert.Contains("\\u0022timerType\\u0022:4", saved);
                // One mute click leaves muteB false in the saved record.
                Assert.Contains("\\u0022muteB\\u0022:false", saved);
            }
        }

        [Fact]
        public void LogoutReturnsToTheLoginAndExitQuits()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
                // CloseLobby returns to the login without ending the program.
                s.Do("call UIManager/header Header.CloseLobby");
                s.WaitActive("UIManager/login", 10);
                // The second login of the day plays no tutorial, whose save would blank the fields:
                // without remember-me the password must still stay out of the saved record.
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
                Assert.DoesNotContain("secret", File.ReadAllText(s.PlayerPrefsFile));
                s.Do("call UIManager/header Header.CloseLobby");
                s.WaitActive("UIManager/login", 10);
                Assert.False(s.IsActive("UIManager/lobby"));
                // Exit on the Canvas object ends the process, seen through HasExited.
                s.Do("call Canvas GameManager.Exit");
                s.WaitUntil(() => s.HasExited, 10, "the program to quit");
            }
        }

        [Fact]
        public void ALostConnectionShowsTheRetryPanelAndRetryReconnects()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
                // Dropping the connections shows the retry panel over the login screen.
                s.Server.DropConnections();
                s.WaitActive("UIManager/retryConPanel", 10);
                Assert.True(s.IsActive("UIManager/login"));
                // Reconnect closes the panel but does not log back in, so Login is needed again.
                s.Do("call UIManager/login LoginController.Reconnect");
                s.WaitUntil(() => !s.IsActive("UIManager/retryConPanel"), 10, "the retry panel to close");
                s.Login();
                s.WaitActive("UIManager/lobby", 15);
            }
        }

        [Fact]
        public void ATileOpensItsGameAndClosingTheGameReturnsToTheLobby()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby/tab1/JJ1", 15);
                s.Do("click JJ1");
                s.WaitActive("GameCanvas/GameJJ", 15);
                Assert.False(s.IsActive("UIManager/lobby"));
                // After CloseTripleChance the lobby returns and the game canvas is unloaded.
                s.Do("call UIManager/header Header.CloseTripleChance");
                s.WaitActive("UIManager/lobby", 10);
                s.WaitUntil(() => !s.IsActive("GameCanvas"), 10, "the game scene to unload");
            }
        }

        [Fact]
        public void ALagOverFiveSecondsInAGameReturnsToTheLoginWithTheRetryPanel()
        {
            using (Session s = new Session().Start())
            {
                s.Login();
                s.WaitActive("UIManager/lobby/tab1/JJ1", 15);
                // 6000 ms is past the five seconds in the test's name; set before the game opens,
                // it sends the program back to the login with the retry panel and the alert
                // message.
                s.Server.SetLag(6000);
                s.Do("click JJ1");
                s.WaitActive("UIManager/retryConPanel", 20);
                Assert.True(s.IsActive("UIManager/login"));
                Assert.Equal("Unable to connect server...", s.Text("UIManager/alertDialog/messageTxt"));
            }
        }
    }
}
