using UnityEngine;

public class Vector : MonoBehaviour
{
    private Vector3 firstScale = Vector3.zero;
    public MessageHandler messageHandler;
    public int ArrowNumber;
    private int noValueCount = 0;
    private float firstSize;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void FixedUpdate()
    {
        if (messageHandler.values.Count >= 4 + 3 * (ArrowNumber+1)){
            Vector3 dir = new Vector3(messageHandler.values[4+3*ArrowNumber], messageHandler.values[4+3*ArrowNumber+2], messageHandler.values[4+3*ArrowNumber+1]);
            // Points the arrow along the vector with y and z swapped, relative to its own
            // position.
            transform.LookAt(dir + transform.position);

            // The first nonzero length becomes the reference; a zero first length keeps waiting.
            if (firstSize == 0.0f){
                firstSize = dir.magnitude;
                firstScale = transform.localScale;
            }
            else if (dir.magnitude > 0.0f){
                // Scale is inversely proportional to length: a vector twice the first length
                // halves the arrow; a zero vector keeps the last scale.
                transform.localScale = firstScale*firstSize/dir.magnitude;
            }
            noValueCount = 0;
        }
        else{
            noValueCount += 1;
            // After 60 fixed steps without enough values the whole arrow is removed, and
            // ArrowGenerater's count drops to it, so it is made again once its values return.
            if (noValueCount > 60){
                ArrowGenerater generater = messageHandler.GetComponent<ArrowGenerater>();
                generater.NumOfArrow = System.Math.Min(generater.NumOfArrow, ArrowNumber);
                Destroy(transform.root.gameObject);
            }
            
        }
    }
}
