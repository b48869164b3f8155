/*
 * Opens a serial port and reads lines on a background thread, keeping the latest line in message
 * and raising updated for MessageHandler to consume on the main thread. SetPort and SetRate only
 * take effect at the next ReadStart, which first stops any running reader.
 */
using UnityEngine;
using System.IO.Ports;
using System.Threading;


public class SerialHandler : MonoBehaviour {
    public string portName = "COM1";
    public int bautRate = 115200;

    public string message;
    private SerialPort serial;
    private int bufferSize = 256;
    private byte[] buffer;
    private Thread thread;
    /// <summary>
    /// Volatile because the reader thread sets it and MessageHandler clears it on the main thread.
    /// </summary>
    public volatile bool updated = false;
    private volatile bool isActive = false;

    void Start() {
        ReadStart();
    }
    void OnDestroy(){
        if (isActive){
            ReadEnd();
        }
    }

    public void SetPort(string portname){
        portName = portname;
    }


    public void SetRate(int bautrate){
        bautRate = bautrate;
    }

    public void ReadStart(){
       if (isActive){
           ReadEnd();
       }
        buffer = new byte[bufferSize];
        serial = new SerialPort(portName, bautRate);
        
        try{
            serial.Open();
            serial.DtrEnable = true;
            serial.RtsEnable = true;
            serial.DiscardInBuffer();
            // With a 5 ms timeout, a full line that takes longer than that to arrive makes
            // ReadLine throw, and reading stops.
            serial.ReadTimeout = 5;
        }
        catch (System.Exception){
            serial = null;
            return;
        }
        isActive = true;
        thread = new Thread(ReadData);
        thread.Start();
    }

    private void ReadData(){
        while (isActive){
            try{
                message = serial.ReadLine();
                updated = true;
            }
            catch (System.TimeoutException){
                ReadEnd();
            }
        }
    }

    /// <summary>
    /// Clearing isActive first ends the read loop, and Join waits for that loop to finish before
    /// the port is closed.
    /// </summary>
    public void ReadEnd(){
        isActive = false;
        // When called from ReadData itself, the thread is not joined: it ends once this returns.
        if (thread != Thread.CurrentThread){
            thread.Join();
        }
        serial.Close();
        
        thread = null;
        serial = null;
        buffer = null;
    }
}
