/*
 * Tests drive the scene by hand: each writes a line straight into SerialHandler's fields, as the
 * port thread would, and steps Player.Frame itself. xUnit makes a new instance per test, so every
 * test gets a freshly built scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test builds the scene through the start and steps the player's loop; no sensor is attached.
public class SceneTests
{
    readonly GameObject[] scene;

    public SceneTests()
    {
        // Player.scene is static, so objects left from an earlier test would otherwise keep
        // running in each Frame.
        Player.scene.Clear();
        scene = Program.Build();
    }

    string Label(int button) => scene[button].transform.GetComponentInChildren<Text>().text;

    // Hands a line to SerialHandler as its reading thread does, then steps one frame.
    void Feed(string line)
    {
        var serialHandler = scene[0].GetComponent<SerialHandler>();
        serialHandler.message = line;
        serialHandler.updated = true;
        Player.Frame();
    }

    [Fact]
    public void MessageHandlerParsesOnlyAFlaggedLine()
    {
        var values = scene[0].GetComponent<MessageHandler>().values;
        // The expected values show the token x dropped and the trailing space and \r ignored.
        Feed("1 2 x 3 4 \r");
        Assert.Equal(new float[] { 1, 2, 3, 4 }, values);
        // The message changes but updated stays false, so the next frame must leave the values as
        // they were.
        scene[0].GetComponent<SerialHandler>().message = "5 6 7 8 9\r";
        Player.Frame();
        Assert.Equal(new float[] { 1, 2, 3, 4 }, values);
    }

    [Fact]
    public void SetQuaternionTurnsTheSensorOnlyWithFourValues()
    {
        Feed("1 2 3 4\r");
        // Values 1 2 3 4 give (1, 3, 2, 4): the second and third values trade places.
        Assert.Equal(new Quaternion(1, 3, 2, 4), scene[0].transform.rotation);
        Feed("5 6 7\r");
        Assert.Equal(new Quaternion(1, 3, 2, 4), scene[0].transform.rotation);
    }

    [Fact]
    public void TrlMovesTheMarkerByTheSecondVector()
    {
        // The second vector, 10 20 30, gives (1, 3, 2) after one frame from the origin: divided by
        // ten, with y and z swapped.
        Feed("0 0 0 1 4 5 6 10 20 30\r");
        Assert.Equal("(1.00, 3.00, 2.00)", scene[1].transform.position.ToString());
    }

    [Fact]
    public void ValuesIndicateListsEachValueOnItsLine()
    {
        // Non-negative values carry a leading space where a minus sign would be, so -1.5 and 2
        // line up.
        Feed("-1.5 2\r");
        Assert.Equal("-1.5\r\n 2\r\n", scene[2].GetComponent<Text>().text);
    }

    [Fact]
    public void ArrowsFollowTheirVectorsAndGoWhenTheyStop()
    {
        Feed("0 0 0 1 1 2 2 2 1 2\r");
        // Frame walks a snapshot of the scene taken as it starts, so arrows instantiated during
        // Feed's frame first run on this one.
        Player.Frame();
        var arrows = Program.Arrows().ToArray();
        Assert.Equal(new[] { 0, 1 }, arrows.Select(a => a.ArrowNumber));
        Assert.Equal(new[] { "RGBA(1.000, 0.500, 0.500, 1.000)", "RGBA(0.600, 1.000, 0.500, 1.000)" },
            arrows.Select(a => a.transform.Find("default").gameObject.GetComponent<Renderer>().material.color.ToString()));
        // These are the unit directions of (1, 2, 2) and (2, 1, 2), each of length 3, with y and z
        // swapped.
        Assert.Equal(new[] { "(0.33, 0.67, 0.67)", "(0.67, 0.67, 0.33)" }, arrows.Select(a => Forward(a.transform.rotation)));

        Feed("0 0 0 1 2 4 4 4 2 4\r");
        // Both vectors now have length 6, and each arrow shows scale 0.5 on every axis.
        Assert.All(arrows, a => Assert.Equal("(0.50, 0.50, 0.50)", a.transform.localScale.ToString()));

        Feed("0 0 0 1\r");
        // With Feed's frame this makes 60 frames without vectors during which both arrows stay;
        // the next frame removes them.
        for (int i = 1; i < 60; i++)
            Player.Frame();
        Assert.Equal(2, Program.Arrows().Count());
        Player.Frame();
        Assert.Empty(Program.Arrows());
    }

    // Where the rotation turns forward (+z).
    static string Forward(Quaternion q) =>
        new Vector3(2 * (q.x * q.z + q.w * q.y), 2 * (q.y * q.z - q.w * q.x), 1 - 2 * (q.x * q.x + q.y * q.y)).ToString();

    [Fact]
    public void ButtonsCycleThePortAndTheRate()
    {
        // A first frame gives the buttons their Start before any click.
        Player.Frame();
        var serialHandler = scene[0].GetComponent<SerialHandler>();
        var port = scene[3].GetComponent<PortButton>();
        port.OnClick();
        Assert.Equal("COM2", serialHandler.portName);
        Assert.Equal("COM2", Label(3));
        for (int i = 0; i < 8; i++)
            port.OnClick();
        Assert.Equal("COM1", Label(3));

        var rate = scene[4].GetComponent<RateButton>();
        rate.OnClick();
        Assert.Equal(230400, serialHandler.bautRate);
        Assert.Equal("230400", Label(4));
        // The second click brings the rate to 9600.
        rate.OnClick();
        Assert.Equal("9600", Label(4));
    }
}
