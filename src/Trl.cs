/*
 * Moves this object to a scaled position taken from one three-value group of the parsed values,
 * the group for arrow 1.
 */
using UnityEngine;

public class Trl : MonoBehaviour
{
    public GameObject obj;
    private MessageHandler messageHandler;
    private int ArrowNumber = 1;
    private int noValueCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        messageHandler = obj.GetComponent<MessageHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        if (messageHandler.values.Count >= 4 + 3 * (ArrowNumber+1)){
            // Values 4+3n, 4+3n+2 and 4+3n+1 become x, y and z, swapping the second and third;
            // with n=1 that is indices 7, 9 and 8, scaled by 0.1.
            Vector3 target = new Vector3(messageHandler.values[4+3*ArrowNumber], messageHandler.values[4+3*ArrowNumber+2], messageHandler.values[4+3*ArrowNumber+1]);
            transform.position = target*0.1f;
            noValueCount = 0;
        }
        else{
            noValueCount += 1;
        }
    }
}
