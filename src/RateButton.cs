/*
 * A UI button that cycles the serial baud rate through three fixed values and restarts reading
 * with the new rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateButton : MonoBehaviour
{
    private SerialHandler serialHandler;
    public GameObject handler;
    /// <summary>
    /// Starts at index 1, so the label first shows 115200, the same number as SerialHandler's
    /// initial field value; the first click moves to 230400, the next to 9600.
    /// </summary>
    private int ratenum = 1;
    private int[] rates = {9600, 115200, 230400};

    // Start is called before the first frame update
    void Start()
    {
        serialHandler = handler.GetComponent<SerialHandler>();
        this.GetComponentInChildren<Text>().text = rates[ratenum].ToString();
    }

    public void OnClick(){
        if(ratenum >= 2){
            ratenum = 0;
        }
        else{
            ratenum += 1;
        }
        serialHandler.SetRate(rates[ratenum]);
        serialHandler.ReadStart();
        this.GetComponentInChildren<Text>().text = rates[ratenum].ToString();
    }
}
