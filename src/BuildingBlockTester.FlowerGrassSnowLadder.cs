/*
 * Tests the map's block placement rules. Every test first clears the test area with
 * PrepareAreaForTestingMakeEmpty and then builds one arrangement with a PrepareAreaForTestingBuild
 * helper. It then builds a Ray toward the reference cell (10, 69, 10). Most tests assert the cell
 * GetPositions reports, put a 64-item stack in inventory slot 0, call UseItem and inspect the
 * target cell with GetBlock or GetBlockData. A few call PerformActionOnBlock instead and expect
 * true. All tests share _map and _player, so each result depends on the clear-then-build order at
 * its start.
 */
using NUnit.Framework;
using UnityEngine;

public partial class BuildingBlockTester : BaseTest
{
    #region Attach Flower Over Another Flower

    /// <summary>
    /// Expects item id 122 to be refused over the flower arrangement. A downward ray from y = 72
    /// must report cell (10, 71, 10), and after UseItem that cell must still be empty, meaning
    /// GetBlock returns null.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachFlowerOverAnotherFlower()
    {
        // Clearing comes before building so that blocks left in the shared _map by an earlier test
        // can't change what the ray hits or what the final GetBlock finds.
        PrepareAreaForTestingMakeEmpty();
        // Every cell this test expects is relative to the reference cell below, so the assertions
        // depend on where this helper puts its blocks.
        PrepareAreaForTestingBuildFlower();

        // Both are nullable. If position comes back without a value it boxes to null, and the
        // AreEqual below fails against the non-null expected cell.
        Vector3i? position, adjacentPosition;

        // The same reference cell is used by every test in the file; all expected cells are small
        // offsets from it.
        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        // The origin uses the negated x while expected cells use positive x. World X and block x
        // therefore run in opposite directions in these tests: world x = -10 lines up with block
        // column 10.
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);
        // start and end differ by exactly 1 on y, so end - start is (0, -1, 0). That is a ray
        // pointing straight down, starting at height 72.
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        // Ray takes an origin and a direction rather than two points, which is why the direction
        // is passed as end - start.
        Ray ray = new Ray(start, end - start);

        // The aim is checked before any item is used. A failure at the next assert therefore
        // points at ray picking, not at the placement rules.
        _map.GetPositions(ray, out position, out adjacentPosition);
        // The expected cell is 71, two above the reference row.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        // Slot 0 gets a full stack of item id 122, and the next line makes it current. UseItem
        // receives CurrentItem, so both assignments must happen before that call.
        _player.Inventory[0] = new ItemStack(122, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // A null block here means the placement was refused and the reported cell stayed empty.
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Flower Over Another Snow

    /// <summary>
    /// Uses the same downward ray as the previous test, and GetPositions again reports (10, 71,
    /// 10). After UseItem, however, item id 122 is expected one row lower at (10, 70, 10). Over the
    /// snow arrangement the item lands below the reported cell, not in it.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachFlowerOverSnow()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnow();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(122, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // expectedPosition is reassigned here. The placement check moves from row 71, the reported
        // cell, to row 70.
        expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        // GetBlock returns null for empty cells in other tests here. If nothing is placed, reading
        // .Id throws a NullReferenceException, and the test errors instead of failing an
        // assertion.
        Assert.IsTrue(_map.GetBlock(expectedPosition).Id == 122);
    }

    #endregion

    #region Attach Flower Over Another Grass Higher And Aside From Grass

    /// <summary>
    /// Horizontal approach at row 70. A block is set at (10, 70, 11), and a ray travels along +z
    /// from z = 7. GetPositions must report (10, 70, 10), the cell just before that block, and
    /// UseItem with item id 122 must fill that same cell.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachFlowerHigherAndAsideFromGrass()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        // This block is set directly rather than by the build helper, one row above the reference
        // and one step toward +z. It gives the ray a block to stop against at z = 11.
        _map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z + 1), true);

        Vector3 start, end;
        // Unlike x, z is not negated, so an origin at z = 7 is on the low-z side of column 10.
        // Direction is (0, 0, 1): end z 8 minus start z 7.
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 1.1f, emptyPlatePosition.z - 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 1.1f, emptyPlatePosition.z - 2);

        Ray ray = new Ray(start, end - start);
        _map.GetPositions(ray, out position, out adjacentPosition);

        // This is the cell between the ray's start and the block set at z = 11.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(122, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        // Success is an id 122 in the reported cell itself, unlike the snow case, where it landed
        // one row lower.
        Assert.IsTrue(_map.GetBlock(expectedPosition).Id == 122);
    }

    #endregion

    #region Attach Grass Over Another Dirt

    /// <summary>
    /// Expects Block.Grass to be accepted on top of the dirt arrangement. A downward ray from y =
    /// 72 reports (10, 70, 10), and UseItem must put Block.Grass in exactly that cell.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachGrassOverDirt()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        // The reported cell is one row lower than in the flower tests (70 instead of 71).
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // Reading .Id throws rather than failing the assertion if the cell was left empty.
        Assert.AreEqual(_map.GetBlock(expectedPosition).Id, Block.Grass);
    }

    #endregion

    #region Attach Grass At North Side Of Dirt

    /// <summary>
    /// Side approach at row 69. The ray travels -z from z = 13 and must report (10, 69, 11).
    /// Block.Grass placed there is refused and the cell stays null. The north ladder test at the
    /// end uses this same ray and cell and expects item 76 to be placed.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachGrassAtNorthSideOfDirt()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        // Start z + 3 and end z + 2 give direction (0, 0, -1), so the ray approaches column 10
        // from the high-z side.
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 2);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);

        // This is one step toward +z from the reference, the cell on the approach side.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 1);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // Null means grass is not allowed in this side cell.
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Grass Under Another Dirt

    /// <summary>
    /// Approach from below. The ray starts at y = 66 and travels up, so the reported cell is (10,
    /// 68, 10), one row under the reference. Block.Grass must be refused there.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachGrassUnderDirt()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y - 3, emptyPlatePosition.z);
        // end.y − start.y = +1, so this ray points straight up, the reverse of the downward tests.
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y - 2, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);

        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y - 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Snow Over Another Dirt

    /// <summary>
    /// Block.Snow on top of the dirt arrangement is accepted. The ray and reported cell are the
    /// same as in the grass-over-dirt test, and the cell must end up holding Block.Snow.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverDirt()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.AreEqual(_map.GetBlock(expectedPosition).Id, Block.Snow);
    }

    #endregion

    #region Attach Snow Under Another Dirt

    /// <summary>
    /// Block.Snow under the dirt arrangement is refused. The upward ray reports (10, 68, 10), and
    /// that cell must stay empty after UseItem.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowUnderDirt()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y - 3, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y - 2, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);

        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y - 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Snow Over Another Ice

    /// <summary>
    /// Block.Snow over the ice arrangement is refused. The ray starts one row higher than in the
    /// dirt tests (y = 73), and the reported cell is (10, 71, 10), which must stay empty.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverIce()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildIce();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        // The start is one row higher than in the dirt tests, while the direction is still (0, -1,
        // 0).
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 4, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        // The reported row is 71 here, against 70 for the dirt arrangement.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);


        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Snow Over Another Glass

    /// <summary>
    /// Same ray and reported cell as the ice test, but over the glass arrangement. Block.Snow must
    /// again be refused and the cell left null.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverGlass()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGlass();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 4, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Snow Over Another WorkBench (Block with Interactive Data)

    /// <summary>
    /// Aims the downward ray at the workbench arrangement and checks the reported cell (10, 71,
    /// 10). It then calls PerformActionOnBlock with the ray instead of UseItem and requires that
    /// call to return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 4, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        // PerformActionOnBlock takes only the ray, and its boolean result is the whole assertion.
        // No cell contents are checked afterward.
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    #endregion

    #region Attach Snow Over Another Torch

    /// <summary>
    /// Block.Snow over the torch arrangement is refused. The ray and reported cell (10, 71, 10) are
    /// the same as in the ice test, and the cell must stay null.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverTorch()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildTorch();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 4, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Snow Over Another Flower

    /// <summary>
    /// Block.Snow over the flower arrangement is refused. The reported cell (10, 71, 10) must
    /// remain empty after UseItem.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachSnowOverFlower()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildFlower();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 4, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 3, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Ladders At EastSide Of Ladder

    /// <summary>
    /// Item id 76 against the ladder arrangement is refused. The ray's origin is a fixed fractional
    /// point, while start and end only supply the direction. GetPositions must report (9, 69, 10),
    /// and that cell must stay empty.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        // Only end - start is used from these two points: (-1, 0, 0) in world X. Because world X
        // is negated, that moves toward higher block x.
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y, emptyPlatePosition.z);

        // The origin works out to (-9.078, 69.1079, 9.56), a point already past world x = -9 and
        // 0.44 toward -z, instead of start.
        Ray ray = new Ray(new Vector3(-emptyPlatePosition.x + 0.922f, emptyPlatePosition.y + 0.1079f, emptyPlatePosition.z - 0.44f), end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        // In block terms the ray comes from the low-x side of column 10, so the reported cell is
        // column 9.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        // Stack of 64 of item id 76, used by every test from here to the end of the file.
        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    //CheckPossibilityAttachLadderAtNorthSideOfDirt - is not needed, because we already checked possibility atach grass to, and it is checking
    //condition that we can not attach front side of another blocks. So by default we can not place before lader and somethig like this (x, z)

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfFlower()
    {
        // Item 76 against the flower arrangement at row 70 is refused. The ray runs at y = 70 from
        // world x = -7 toward -8 and must report (9, 70, 10), which stays empty.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildFlower();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        // The origin is at world x = -7, three units on the low-block-x side of column 10, at
        // height 70.
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        // The reported cell is column 9, row 70: one step to the low-x side and one row above the
        // reference.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfTorch()
    {
        // Same ray and reported cell (9, 70, 10) as the flower case, but over the torch
        // arrangement. Item 76 must not be placed.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildTorch();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfSnowBlock()
    {
        // The only case in this group where item 76 is accepted. Over the snow-block arrangement,
        // the same ray reports (9, 70, 10), and that cell must end up with id 76.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnowBlock();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // The expected id is written as a byte value, 76.
        Assert.AreEqual(_map.GetBlock(expectedPosition).Id, (byte)76);
    }

    /// <summary>
    /// Over the snow arrangement, an extra block is set at (11, 70, 10). The usual ray at row 70
    /// must then report (10, 70, 10), and item 76 must be placed there. This is the same cell where
    /// the flower-over-snow test expects item 122.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfBlockSnowOnBottomDisapeared()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnow();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);
        // This cell is on the far side of column 10 from the ray, so the ray passes columns 9 and
        // 10 before reaching it.
        Vector3i sideBlockPosition = new Vector3i(emptyPlatePosition.x + 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        // The block is set directly with the same BlockData arguments as in the flower test.
        // Without it the reported cell would not be column 10, because this expectation depends on
        // a block at column 11.
        _map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), sideBlockPosition, true);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        // The reported cell is column 10, not column 9 as in the neighbouring tests.
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.AreEqual(_map.GetBlock(expectedPosition).Id, (byte)76);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfIce()
    {
        // Item 76 against the ice arrangement is refused. The ray reports (9, 70, 10), which must
        // stay null.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildIce();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfGlass()
    {
        // Item 76 against the glass arrangement is refused. The reported cell (9, 70, 10) must
        // stay empty.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGlass();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfCactus()
    {
        // Item 76 against the cactus arrangement is refused, with the same ray and the same
        // reported cell (9, 70, 10).
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildCactus();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    [Test]
    public void CheckPossibilityAttachLadderAtEastSideOfLeave()
    {
        // Item 76 against the leave arrangement is refused. The reported cell (9, 70, 10) must
        // remain null.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLeave();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y + 1f, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y + 1f, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y + 1, emptyPlatePosition.z);

        Assert.AreEqual(position, expectedPosition);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    #endregion

    #region Attach Ladder At North Side of Wooden Door

    [Test]
    public void CheckPossibilityAttachLadderAtNorthSideOfWoodenDoorFirstBlock()
    {
        // Checks the door's data first, then a ray at row 70 travelling -z from z = 13 that must
        // report (10, 70, 11). PerformActionOnBlock on that ray must return true.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        // This precondition requires Data 2 in the cell above the reference. If the build helper
        // lays the door out differently, the test fails here, before any aiming.
        Assert.IsTrue(_map.GetBlockData(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z).Data == 2);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z + 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z + 2);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z + 1);

        Assert.AreEqual(position, expectedPosition);

        // No item is set up, so only the ray reaches PerformActionOnBlock.
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    [Test]
    public void CheckPossibilityAttachLadderAtNorthSideOfWoodenDoorSecondBlock()
    {
        // Same as the previous test one row higher. The ray runs at y = 71 and must report (10,
        // 71, 11), while the precondition still checks Data 2 at row 70.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();

        Vector3i? position, adjacentPosition;

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Assert.IsTrue(_map.GetBlockData(emptyPlatePosition.x, emptyPlatePosition.y + 1, emptyPlatePosition.z).Data == 2);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z + 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z + 2);

        Ray ray = new Ray(start, end - start);

        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y + 2, emptyPlatePosition.z + 1);

        Assert.AreEqual(position, expectedPosition);

        // The true result is required for the upper row as well as the lower one.
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    #endregion

    #region Right Ladder Position After Attaching

    [Test]
    public void CheckRightLadderPositionAfterAttachingAtEastSideOfBlock()
    {
        // Checks the orientation stored when item 76 is placed, without asserting GetPositions.
        // The ray comes from world x = -7 along -x at row 69, and the placed cell (9, 69, 10) must
        // carry Data 3.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x + 3, emptyPlatePosition.y, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x + 2, emptyPlatePosition.y, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x - 1, emptyPlatePosition.y, emptyPlatePosition.z);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // The assertion reads GetBlockData(...).Data, so the test depends on which side was
        // approached. Across these four tests the low-x side gives 3, high-x gives 2, low-z gives
        // 4 and high-z gives 5.
        Assert.IsTrue(_map.GetBlockData(expectedPosition).Data == 3);
    }

    [Test]
    public void CheckRightLadderPositionAfterAttachingAtWestSideOfBlock()
    {
        // Mirror of the previous test. The origin at world x = -13 moves toward -12, so in block
        // terms it comes from the high-x side. The ladder is expected at (11, 69, 10) with Data 2.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x - 3, emptyPlatePosition.y, emptyPlatePosition.z);
        end = new Vector3(-emptyPlatePosition.x - 2, emptyPlatePosition.y, emptyPlatePosition.z);

        Ray ray = new Ray(start, end - start);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x + 1, emptyPlatePosition.y, emptyPlatePosition.z);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlockData(expectedPosition).Data == 2);
    }

    [Test]
    public void CheckRightLadderPositionAfterAttachingAtSouthtSideOfBlock()
    {
        // The ray travels +z from z = 7 at row 69. The ladder is expected at (10, 69, 9), the
        // low-z neighbour, with Data 4.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z - 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z - 2);

        Ray ray = new Ray(start, end - start);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z - 1);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlockData(expectedPosition).Data == 4);
    }

    [Test]
    public void CheckRightLadderPositionAfterAttachingAtNorthtSideOfBlock()
    {
        // This is the same ray and cell that the grass north-side test uses, yet here item 76 is
        // accepted at (10, 69, 11) and must carry Data 5.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();

        Vector3i emptyPlatePosition = new Vector3i(10, 69, 10);

        Vector3 start, end;
        start = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 3);
        end = new Vector3(-emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 2);

        Ray ray = new Ray(start, end - start);
        Vector3i expectedPosition = new Vector3i(emptyPlatePosition.x, emptyPlatePosition.y, emptyPlatePosition.z + 1);

        _player.Inventory[0] = new ItemStack(76, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Assert.IsTrue(_map.GetBlockData(expectedPosition).Data == 5);
    }

    #endregion
}
