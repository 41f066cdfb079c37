using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests
{
    [Fact]
    public void PressShrinksAndDimsLeavingRestoresAndReleaseOverTheButtonFiresOnce()
    {
        World.Load(0);
        ButtonGeneral start = (ButtonGeneral)Object.FindObjectOfType(typeof(ButtonGeneral));
        Text label = start.GetComponentInChildren<Text>();
        Color colour = label.color;
        World.Run(1);
        World.Run(1, 400, 300, true);
        Assert.Equal(0.95f, label.transform.localScale.x, 4);
        Assert.Equal(colour.r * 0.4f, label.color.r, 4);
        Assert.Equal(Vector3.one, start.transform.localScale);
        // Leaving while held restores it without firing; a release elsewhere fires nothing.
        World.Run(1, 10, 10, true);
        Assert.Equal(Vector3.one, label.transform.localScale);
        Assert.Equal(colour, label.color);
        string printed = World.Printed(() => World.Run(2, 10, 10));
        Assert.DoesNotContain("Sound", printed);
        // A press and a release over the button fire mOnClick once.
        World.Run(1, 400, 300, true);
        printed = World.Printed(() => World.Run(1, 400, 300));
        Assert.Equal(Vector3.one, label.transform.localScale);
        Assert.Equal(colour, label.color);
        Assert.Single(printed.Split('\n'), line => line.StartsWith("Sound sfx-button"));
    }

    [Fact]
    public void TheColliderIsEnlargedByATenthSoAPressJustOutsideItsSizeStillHits()
    {
        World.Load(0);
        World.Run(1);
        // The Start button is 3 units wide (180 px) about x = 400; 195 px wide once started.
        Assert.Contains("Scene 1 loaded", World.Printed(() => World.Click(400 + 95, 300)));
    }
}
