using UnityEngine;

public class SetQuaternion : MonoBehaviour
{
    private MessageHandler messageHandler;
    // Start is called before the first frame update
    void Start()
    {
        messageHandler = GetComponent<MessageHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        // Needs four values; the order x, z, y, w swaps the y and z axes between sensor and scene.
        if (messageHandler.values.Count >= 4){
            transform.rotation = new Quaternion(messageHandler.values[0], messageHandler.values[2], messageHandler.values[1], messageHandler.values[3]);
        }
    }
}
