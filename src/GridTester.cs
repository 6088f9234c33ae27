/*
 * Checks Grid<int> reads, writes and resizing on a 16 by 16 grid whose cells are seeded with x + z
 * + 90.
 */
using Assets.Scripts.Tools.Geom;
using NUnit.Framework;

[TestFixture]
public class GridTester
{
    #region Init

    private Grid<int> grid;

    /// <summary>
    /// NUnit builds the fixture once, so the seeded grid and TestSetter's write persist across
    /// tests.
    /// </summary>
    public GridTester()
    {
        grid = new Grid<int>(new Vector2i(-8, -8), new Vector2i(8, 8));
        Init();
    }

    private void Init()
    {
        for (var x = -8; x < 8; x++)
        {
            for (var z = -8; z < 8; z++)
            {
                // Fills x and z from -8 through 7. For example, (1, 7) gets 1 + 7 + 90 = 98, which
                // TestGetter expects.
                grid.Set(x + z + 90, x, z);
            }
        }
    }

    #endregion

    #region Setter Getter

    [Test]
    public void TestSetter()
    {
        grid.Set(99, 1, 1);
        Assert.IsTrue(grid.Get(1, 1) == 99);
    }

    [Test]
    public void TestGetter()
    {
        Assert.IsTrue(grid.Get(1, 7) == 98);
    }

    #endregion

    #region Resize

    private int GetGridSize(int minx, int minz, int maxx, int maxz)
    {
        // For corners -8 and 8 on both axes this gives 16 * 16 = 256.
        return (maxx - minx) * (maxz - minz);
    }

    [Test]
    public void TestShift()
    {
        var cellsCount = GetGridSize(grid.MinX, grid.MinZ, grid.MaxX, grid.MaxZ);
        // The assertions expect bounds centred on 3 with 8 cells each side, so x becomes 3 - 8 =
        // -5 through 3 + 8 = 11.
        grid.Resize(new Bounds2i(new Vector2i(3, 3), 8));

        Assert.IsTrue(grid.MinX == -5);
        Assert.IsTrue(grid.MaxX == 11);
    }

    #endregion
}
