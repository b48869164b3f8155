/*
 * Turns each new line received by SerialHandler into the list of floats that the other scripts
 * read by index, replacing the previous list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MessageHandler : MonoBehaviour
{
    public List<float> values = new List<float>();
    private SerialHandler serialHandler;
    // Start is called before the first frame update
    void Start()
    {
        serialHandler = GetComponent<SerialHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        if (serialHandler.updated){
            serialHandler.updated = false;
            string[] val = serialHandler.message.Split();
            values.Clear();
            // The last whitespace-separated token is never parsed, and tokens that fail to parse
            // are skipped, so any later values move to lower indices.
            for (int i = 0; i < val.Length-1; i++){
                float temp;
                if (float.TryParse(val[i], out temp)){
                    values.Add(temp);
                }
            }
        }
    }
}
