/*
 * A UI button that cycles the port name through COM1 to COM9 and restarts serial reading on each
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortButton : MonoBehaviour
{
    private SerialHandler serialHandler;
    public GameObject handler;
    private int portnum = 1;

    // Start is called before the first frame update
    void Start()
    {
        serialHandler = handler.GetComponent<SerialHandler>();
        this.GetComponentInChildren<Text>().text = "COM" + portnum.ToString();
    }

    public void OnClick(){
        // Wraps after COM9: a click at 9 gives COM1, otherwise the number goes up by one, so the
        // first click after start selects COM2.
        if(portnum >= 9){
            portnum = 1;
        }
        else{
            portnum += 1;
        }
        serialHandler.SetPort("COM" + portnum.ToString());
        serialHandler.ReadStart();
        this.GetComponentInChildren<Text>().text = "COM" + portnum.ToString();
    }
}
