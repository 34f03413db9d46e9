using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Aptitude;

/// <summary>
/// Sign-up panel (opened by Login.OnSignUp): checks the user name, date of birth and email, then
/// signs up through a login request that carries them, so a successful sign-up logs the new user in.
/// </summary>
public class Signup : MonoBehaviour
{
    public InputField userNameInput;
    public InputField passwordInput;
    public InputField dobInput;
    public InputField emailInput;
    public Button signupBtn;
    public Button closeBtn;
    public Text msgTxt;

    /// <summary>
    /// The date of birth is typed as day-month-year.
    /// </summary>
    public string dobFormat = "dd-MM-yyyy";

    public void Init()
    {
        signupBtn.onClick.RemoveAllListeners();
        signupBtn.onClick.AddListener(SignUp);
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() => { gameObject.SetActive(false); });
        SFSConnect.Instance.onLoginSuccess += () => { gameObject.SetActive(false); };
        msgTxt.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void SignUp()
    {
        DateTime dob;
        if (userNameInput.text == string.Empty)
        {
            msgTxt.text = Constants.SIGNUP_EMPTY_USERNAME;
        }
        else if (!DateTime.TryParseExact(dobInput.text, dobFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dob) || dob >= DateTime.Today)
        {
            msgTxt.text = Constants.SIGNUP_INVALID_DOB;
        }
        else if (emailInput.text == string.Empty)
        {
            msgTxt.text = Constants.SIGNUP_EMPTY_EMAIL;
        }
        else if (!Regex.IsMatch(emailInput.text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
        {
            msgTxt.text = Constants.SIGNUP_INVALID_EMAIL;
        }
        else
        {
            msgTxt.text = Constants.SIGNUP_LOGGING_IN;
            ISFSObject data = new SFSObject();
            data.PutBool("signup", true);
            data.PutUtfString("dob", dobInput.text);
            data.PutUtfString("email", emailInput.text);
            SFSConnect.Instance.SendLoginRequest(userNameInput.text, passwordInput.text, data);
        }
    }
}
