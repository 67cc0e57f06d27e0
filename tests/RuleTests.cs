using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: how a shape stretches, what a turn is, the star bands and the level files.
/// </summary>
public class RuleTests
{
    // A tap on the cube in slot [x,y,z], as MainScript.makeCubes hands it on after clearing the marks.
    static int Stretch(int x, int y, int z, int side)
    {
        Object.FindObjectsOfType<MainScript>()[0].clearChecks();
        return MainScript.cubes[x, y, z].GetComponent<cubeBehaviour>().addCubes(side);
    }

    [Fact]
    public void RowsStopAtTheWallAFilledSlotOrAShadowCubeAndTheWholeShapeStretches()
    {
        var scene = Play.Start();
        scene.Open(8);
        scene.Run("click 8");
        // -x from [2,2,0]: one cube, then the shadow cube at [0,2,0]; the shape at [1,2,2] stays.
        Assert.Equal(1, Stretch(2, 2, 0, 1));
        Assert.Equal(0, MainScript.positions[0, 2, 2]);
        // -z from [1,2,2]: one cube, then the filled slot [1,2,0].
        Assert.Equal(1, Stretch(1, 2, 2, 5));
        // +x from [0,1,0]: two cubes, then the wall.
        Assert.Equal(2, Stretch(0, 1, 0, 0));
        // Now one shape joined face to face: each of its cubes with room stretches +z.
        Assert.Equal(8, Stretch(2, 2, 0, 4));
        Assert.Contains("y=2: S#B .## .B#\ny=1: B## ### ###\ny=0: .S. ... ...\n", scene.Show());
    }

    [Fact]
    public void ATapThatPlacesNothingIsNoTurnAndUndoRemovesOnlyTheLastTurn()
    {
        var scene = Play.Start();
        scene.Open(2);
        Assert.Contains("turns: 1/6", scene.Run("click 2", "tap 2 2 0 -x", "tap 2 2 0 +y"));
        var screen = scene.Run("swipe up", "tap 1 1 0 -y");
        Assert.Contains("turns: 2/6", screen);
        Assert.Contains("y=1: #B# ... ...\ny=0: ### ... .B.\n", screen);
        screen = scene.Run("click Undo");
        Assert.Contains("turns: 1/6", screen);
        Assert.Contains("y=2: ##B ... ...\ny=1: .B. ... ...\ny=0: ... ... .B.\n", screen);
        Assert.Single(MainScript.combiners);
    }

    [Fact]
    public void StarsGoByTurnsAndALevelKeepsItsBest()
    {
        var scene = Play.Start();
        scene.Open(2);
        string[] fiveTurns = { "tap 1 0 2 -x", "tap 1 0 2 +y", "tap 1 0 2 -z", "swipe up", "tap 1 0 2 -y", "tap 1 0 2 +x" };
        string[] fourTurns = { "tap 1 0 2 -x", "tap 1 0 2 +y", "tap 1 0 2 -z", "swipe up", "tap 1 0 2 +x" };
        scene.Run("click 2");
        Assert.Contains("images: Star1\n", scene.Run(fiveTurns));
        Assert.Equal(1, Play.Saved().LevelStars[0, 1]);
        scene.Run("click TryAgain");
        Assert.Contains("images: Star1, Star2\n", scene.Run(fourTurns));
        Assert.Equal(2, Play.Saved().LevelStars[0, 1]);
        scene.Run("click TryAgain");
        Assert.Contains("images: Star1\n", scene.Run(fiveTurns));
        Assert.Equal(2, Play.Saved().LevelStars[0, 1]);
    }

    [Fact]
    public void EachLevelFileHoldsItsThreeStarCountAndACodeForEverySlot()
    {
        for (int n = 1; n <= MainScript.maxLevel; n++)
        {
            int[] values = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "level" + n + ".txt")).Split(',').Select(int.Parse).ToArray();
            int edge = (int)System.Math.Round(System.Math.Cbrt(values.Length - 1));
            Assert.InRange(edge, 3, 5);
            Assert.Equal(edge * edge * edge, values.Length - 1);
            Assert.True(values[0] > 0);
            Assert.All(values.Skip(1), code => Assert.InRange(code, 0, 2));
            Assert.Contains(1, values.Skip(1));
        }
        var level1 = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "level1.txt")).Split(',').Skip(1).Select(int.Parse).ToArray();
        Assert.Equal(new[] { (1 * 4 + 2) * 4 + 2, (2 * 4 + 1) * 4 + 0 }, Enumerable.Range(0, 64).Where(i => level1[i] == 1));
    }
}
