using UnityEngine;
using UnityEngine.UI;

public class ClaimPopUp : MonoBehaviour {

    public InputField ticketID;

    public void Claim()
    {
        string _ticketID = ticketID.text;

        // Empty input sends nothing. Whitespace is not trimmed and is sent unchanged.
        if (_ticketID != string.Empty && _ticketID != null)
        {
            UIManager.Instance.ClaimTicket(_ticketID);
        }
        
   }

}
