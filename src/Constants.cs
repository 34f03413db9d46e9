/// <summary>
/// Shared texts shown to players. Callers compare or display these exact strings.
/// </summary>
public class Constants 
{
    /// <summary>
    /// The 10 is fixed inside the text and does not follow any bet limit set elsewhere.
    /// </summary>
    public static string MIN_ALLOW_BET_10 = "Minimum allowed bet is : 10";
    public static string NO_RESULT = "RESULT NOT DECLARED YET";
    public static string ALL_TICKETS_CLAIMED = "ALL TICKETS CLAIMED";
    public static string PLACE_YOUR_PLAYS = "Place Your Plays";
    public static string NO_MORE_PLAYS = "No More Plays";
    public static string NOT_ENOUGH_POINTS = "NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT";
    public static string PASSWORD_CHANGED_MSG = "Your password has been changed SUCCESSFULLY!";
    public static string PASSWORD_CHANGED_INVALID = "Please check your current password!";
    public static string PASSWORD_CHANGED_CONF_INVALID = "Confirm password is not same as current password!";
    public static string PASSWORD_CHANGED_EMPTY = "Password can't be empty!";
    public static string PLACE_YOUR_CHIPS = "Place your chips";
    public static string NO_MORE_PLAY = "No More Play";
    public static string LAST_CHANCE = "Last Chance";

    public static string SIGNUP_EMPTY_USERNAME = "Please Enter Username";
    public static string SIGNUP_INVALID_DOB = "Enter valid Date of Birth";
    public static string SIGNUP_EMPTY_EMAIL = "Email should not be empty";
    public static string SIGNUP_INVALID_EMAIL = "Enter valid Email";
    public static string SIGNUP_LOGGING_IN = "Logging In.....";
    public static string YOU_WIN = "YOU WIN";
    public static string MAX_LIMIT_REACHED = "Maximum bet limit reached";
    public static string TRY_AGAIN = "TRY AGAIN";

    /// <summary>
    /// Ends with ": " so a ticket ID can be joined directly after it.
    /// </summary>
    public static string TICKET_SAVED = "YOUR BET HAS BEEN ACCEPTED WITH ID: ";
    public static string TICKET_SAVED_FAILED = "FAILED TO SAVE BET";
    public static string TICKET_CANCEL_FAILED = "TICKET CANCEL FAILED";
    public static string INVALID_CLAIM = "INVALID CLAIM";
    public static string TICKET_REPRINT_FAIL = "TICKET REPRINT FAILED";
    public static string TICKET_PRINT_FAIL = "TICKET PRINT FAILED";

    public static string TICKET_CANCELED = "TICKET CANCELED";
    public static string TICKET_CLAIMED = "TICKET CLAIM SUCCESSFULL";
    public static string AUTO_CLAIM_SUCCESS = "AUTO CLAIM SUCCESSFULL";
    public static string LAST_SPIN_CANT_CLAIM = "LAST SPIN WIN AMOUNT CAN'T BE CLAIMED";

    /// <summary>
    /// Internal, so visible only inside this assembly, unlike the public texts.
    /// </summary>
    internal static string BET_ACCEPTED = "Your bet has been Accepted";
    internal static string BET_NOT_ACCEPTED = "Your bet has been not Accepted";
    internal static string GOOD_LUCK_NEXT = "Good luck next time";
    internal static string INCORRECT_OLD_PASSWORD = "Incorrect old password.";
    public static string PASSWORD_CHANGED_EXP = "Password Changed";
}

/// <summary>
/// Each suffix is a count of covered numbers, with odds equal to 36 / count − 1. For example,
/// Split2 gives 36/2 − 1 = 17 and Line6 gives 5; TopLine5 gives 6.2, shown as 6.
/// </summary>
public class ButtonSplits
{
    public static string TopLine5 = "Topline With Odds 6:1";
    public static string Street3 = "Street With Odds 11:1";
    public static string Split12 = "Split With Odds 2:1";
    public static string Corner4 = "Corner With Odds 8:1";
    public static string Split2 = "Split With Odds 17:1";
    public static string Single1 = "Straight up With Odds 35:1";
    public static string Line6 = "Line With Odds 5:1";
    public static string Split18 = "Split With Odds 1:1";
}
