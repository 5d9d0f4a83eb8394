/*
 * Loads the example with argument 0, plays a scripted input, and captures the output. It then
 * checks that there are four non-empty lines, that the first starts with "0 " and reports
 * Delivered=0, and that the last reports Delivered=3.
 */
using System;
using System.IO;
using Example;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void ExampleRobotDeliversScrapInPhaseOne()
    {
        var screen = new StringWriter();
        Program.Load(0);
        Program.Play(new StringReader("key\nHorizontalPhase1=1 for=2\nVerticalPhase1=-1 for=1\nfor=1"), screen);
        string[] lines = screen.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(4, lines.Length);
        Assert.StartsWith("0 ", lines[0]);
        Assert.Contains(" Delivered=0 ", lines[0]);
        Assert.Contains(" Delivered=3 ", lines[3]);
    }
}
