/*
 * Opens the About screen from the menu, then checks its text, its scrolling under a drag and the
 * Escape key back to the menu.
 */
using UnityEngine;
using Xunit;

public class AboutTests
{
    [Fact]
    public void aboutShowsTheConfigTextScrollsItUpToItsLastLineAndEscapeGoesToTheMenu()
    {
        GameHost host = Launch.fromMenu("btnAbout");

        Assert.Equal("About", host.scene);
        string text = GameConstants.kAboutText;
        Assert.Contains("\n", text);
        Assert.Equal(text, host.find("lblAboutText").GetComponent<tk2dTextMesh>().text);
        Transform panel = host.find("textPanel").transform;
        float top = panel.position.y;
        // The panel may rise by one line height, 0.059 times the text mesh scale, for each line
        // after the first. Text with five lines therefore stops four line heights above where it
        // started.
        float lastLine = top + (text.Split('\n').Length - 1) * 0.059f * GameFactory.textMeshScale;

        Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(-0.5f, 0.2f, 0));
        Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(-0.5f, 1.35f, 0));
        host.drag(from, to);
        host.wait(1);

        Assert.True(panel.position.y > top);
        Assert.Equal(lastLine, panel.position.y, 3);

        // Only log output written after Escape is searched, so a scene load logged earlier cannot
        // pass the check.
        int printedBefore = Launch.printed.ToString().Length;
        host.key(KeyCode.Escape);
        host.wait(3);
        Assert.Equal("Menu", host.scene);
        Assert.Contains("[scene] Loading", Launch.printed.ToString().Substring(printedBefore));
    }
}
