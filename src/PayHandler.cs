/*
 * Hands a payment request from callPay to GameManager on the next OnGUI pass. callPay stores the
 * arguments and raises the pay flag, and OnGUI clears the flag before calling GameManager.callPay,
 * so each request is sent once. onPayed clears the plugin interrupt and splits the returned
 * signature string.
 */
using UnityEngine;
using model;
using COTK;

public class PayHandler : MonoBehaviour
{

    private int amount;
    private int money;
    private string exorderno;
    private string notifyURL;
    private string cpprivateinfo;
    private bool pay = false;

    // Use this for initialization
    void Start()
    {
        pay = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void callPay(int amount, int money, string exorderno, string notifyURL, string cpprivateinfo)
    {
        this.amount = amount;
        this.money = money;
        this.exorderno = exorderno;
        this.notifyURL = notifyURL;
        this.cpprivateinfo = cpprivateinfo;
        pay = true;
    }

    public void onPayed(string sigValue)
    {
        model.GameManager.getInstance().setPluginInterrupt(false);

        // The string is read as "<length>:<order><token>": "3:abcXYZ" gives length 3, order "abc"
        // and token "XYZ". A string with no colon makes lengthIdx -1, and Substring then throws.
        int lengthIdx = sigValue.IndexOf(":");
        int totalLength = int.Parse(sigValue.Substring(0, lengthIdx));
        string qzoneorder = sigValue.Substring(lengthIdx + 1, totalLength);
        string token = sigValue.Substring(lengthIdx + 1 + totalLength);
    }

    public void OnGUI()
    {
        if (pay)
        {
            // Cleared before the call because OnGUI can run several times per frame.
            pay = false;
            model.GameManager.getInstance().callPay(amount, money, exorderno, notifyURL, cpprivateinfo);
        }
    }
}
