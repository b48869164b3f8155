using UnityEngine;

public class ArrowGenerater : MonoBehaviour
{
    public GameObject prefab;
    private MessageHandler messageHandler;
    public int NumOfArrow = 0;
    // Start is called before the first frame update
    void Start()
    {
        messageHandler = GetComponent<MessageHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each arrow needs three values after the four quaternion values, so arrow n exists once
        // the list holds at least 4 + 3 * (n+1) values; e.g. 10 values make two arrows.
        while (messageHandler.values.Count >= 4 + 3 * (NumOfArrow+1)){
            GameObject g = Instantiate(prefab);
            // Hue steps by 0.3 per arrow and wraps past 1, so colors repeat roughly every few
            // arrows.
            g.transform.Find("default").gameObject.GetComponent<Renderer>().material.color = Color.HSVToRGB(NumOfArrow*0.3f, 0.5f, 1.0f);
            g.GetComponent<Vector>().messageHandler = messageHandler;
            g.GetComponent<Vector>().ArrowNumber = NumOfArrow;
            NumOfArrow++;
        }
    }
}
