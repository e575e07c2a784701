/*
 * Keeps the player's cash balance as an int in PlayerPrefs under the Int_Cash key. GetAppAmount
 * reads it, SetAppAmount writes it and returns the same value, and CompareCashWithServer
 * overwrites it with a number sent by the server. IsReady always answers true, and Init only logs.
 */
using UnityEngine;

public class ServiceCash : Service<ServiceCash>
{
    //=============================
    // LOC
    //=============================
    public ServiceCash() { }

    //=============================
    // PUBLIC
    //=============================
    public bool IsReady()
    {
        return true;
    }

    public void Init(string facebook_id)
    { 
        Debug.Log("* * * (Cash) Init ..."); 
    }

    public int GetAppAmount()
    {
        Debug.Log("* * * (Cash) Init ..."); 
        return PlayerPrefs.GetInt(CTE.PPref.Int_Cash.ToString());
    }

    public int SetAppAmount(int value)
    {
        Debug.Log("* * * (Cash) Init ...");
        PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), value);
        return value;
    }

    public void CompareCashWithServer(string rx_value)
    { 
        // Strips surrounding single quotes, so a reply of '250' parses as 250. A reply that still
        // fails to parse leaves the stored cash untouched and logs 0.
        rx_value = rx_value.Trim('\'');

        int total_cash = 0;
        if (int.TryParse(rx_value, out total_cash))
        {
            PlayerPrefs.SetInt(CTE.PPref.Int_Cash.ToString(), total_cash);
        }
        Debug.Log("* * * (ServiceCash) REEDEM 'CASH' value: (" + rx_value + ")" + total_cash.ToString());
    }
}
