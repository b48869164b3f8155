/*
 * Shows every parsed value on a UI Text, one value per line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValuesIndicate : MonoBehaviour
{
    public GameObject handler;
    private MessageHandler messageHandler;
    Text Text;
    // Start is called before the first frame update
    void Start()
    {
        messageHandler = handler.GetComponent<MessageHandler>();
        Text = GetComponent<Text>();
    }

    void FixedUpdate()
    {
        string str = "";
        for(int i = 0; i < messageHandler.values.Count; i++){
            // Non-negative values get a leading space so they line up with negative values that
            // begin with a minus sign.
            str += ((messageHandler.values[i]<0)?"":" ") + messageHandler.values[i].ToString() + "\r\n";
        }
        Text.text = str;
    }
}
