/*
 * Tests aiming rays at cells around a flower, bed, grass patch, workbench, ladder and wooden door,
 * all placed relative to the origin cell (10, 69, 10). Every test first empties the area, then
 * builds one fixture, and so starts from a freshly prepared map held in the shared _map field. A
 * Unity Ray is cast and _map.GetPositions reports the cell it hits, which the test asserts. The
 * test then either equips 64 torches from _player's inventory and calls UseItem, checking the cell
 * afterwards, or calls PerformActionOnBlock and requires true. Ray x values are the negated block
 * x: a ray from world x -7 toward -8 expects block x 9, and one from -13 toward -12 expects block
 * x 11.
 */
using UnityEngine;
using NUnit.Framework;

public partial class BuildingBlockTester : BaseTest {

    /// <summary>
    /// Flower fixture. The ray runs at height 70 along -z, from z 13 toward z 12, and GetPositions
    /// must report (10, 70, 11). After a torch is used along the same ray, GetBlock on that cell
    /// must return null. So the test requires the torch use to leave the hit cell empty, not to put
    /// a torch there.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfFlower ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildFlower();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        // The x value is the negated block x, -10. The y value 70 is one above the origin, and z
        // 13 is three cells north of the origin.
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 3f);
        // Despite its name, this is a second point, not a direction. The ray's direction is this
        // point minus rayFrom.
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 2f);
        // (-10, 70, 12) - (-10, 70, 13) gives the direction (0, 0, -1), one unit toward smaller z.
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        // position is a Vector3i?. If nothing is hit and it has no value, it boxes to null in
        // AreEqual, so the next assert fails rather than throwing.
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        // The stack is built from the torch block id cast to byte, with a count of 64.
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        // Slot 0 is read only after the torch stack has been written to it. The order matters,
        // because UseItem receives whatever CurrentItem holds.
        _player.Inventory.CurrentItem = _player.Inventory[0];
        // UseItem takes the same ray as GetPositions, so it acts on the cell that was just
        // asserted.
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedWorkBenchPosition) == null);
    }
    
    /// <summary>
    /// Bed fixture. The ray points straight down, (0, -1, 0), from y 73 over the origin column at z
    /// 10. No cell is asserted here; the only check is that PerformActionOnBlock returns true for
    /// whatever the ray reaches first.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchOverBedFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 4f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 3f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Same check over the bed's second cell at z 11. This ray starts one unit lower, at y 72, and
    /// steps down to y 71.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchOverBedSecondBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 3f, kOriginBlockPosition.z + 1f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2f, kOriginBlockPosition.z + 1f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// The ray starts at world x -7 (that is, -10 + 3) and steps to -8, giving the direction (-1,
    /// 0, 0) at y 70, z 10. GetPositions must report (9, 70, 10), and PerformActionOnBlock on that
    /// ray must return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtEastSideOfBedFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x - 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        // -x + 3f gives -7. The west-side tests instead write -(x + 3f), which gives -13, and that
        // sign placement chooses the side the ray comes from.
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x + 3f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x + 2f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Same east-side approach shifted to z 11, the bed's second cell. GetPositions must report (9,
    /// 70, 11).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtEastSideOfBedSecondBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x - 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x + 3f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 1f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x + 2f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 1f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// The ray starts at -(10 + 3) = -13 and steps to -12, so the direction is (+1, 0, 0).
    /// GetPositions must report (11, 70, 10), and the action must return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtWestSideOfBedFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-(kOriginBlockPosition.x + 3f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-(kOriginBlockPosition.x + 2f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// West-side approach at z 11. The ray runs from -13 toward -12 at y 70, and GetPositions must
    /// report (11, 70, 11).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtWestSideOfBedSecondBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-(kOriginBlockPosition.x + 3f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 1f);
        Vector3 rayDirection = new Vector3(-(kOriginBlockPosition.x + 2f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 1f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// The ray starts at z 7 and steps to z 8, giving the direction (0, 0, +1) at y 70.
    /// GetPositions must report (10, 70, 9), one cell south of the origin.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtSouthSideOfBed ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z - 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// This ray is the same one used in the flower's north-side test, from z 13 toward z 12 at y
    /// 70. With the bed built, however, the expected cell is (10, 70, 12), not (10, 70, 11).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfBed ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 2);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// NUnit skips this test because of the Ignore attribute. If run, it builds the bed, calls
    /// RemoveBlockUnderFlatTerrain, and requires cell (10, 70, 10) to hold dirt. It then casts a
    /// ray upward from y 65 toward y 66 and expects GetPositions to report (10, 70, 10).
    /// </summary>
    [Test]
    [Ignore("Contradicts CheckPossibilityAttachBedOverTwoSnowBlocks: item 125 places bed block 75, not dirt, in the aimed cell")]
    public void CheckPossibilityAttachTorchUnderBedFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        PrepareAreaForTestingRemoveBlockUnderFlatTerrain();

        Vector3i? position;
        Vector3i? adjacentPosition;

        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        // This is a precondition, checked by block id before any ray is cast. GetBlock must return
        // a non-null block here, or reading .Id throws.
        Assert.AreEqual(_map.GetBlock(eastSideOfBlock).Id, (byte)BlockType.Dirt);

        // The ray points upward, (0, +1, 0), starting five cells below y 70.
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 4f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 3f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, eastSideOfBlock);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Skipped under its Ignore attribute. It is the same upward probe as the previous test, but
    /// for the second cell (10, 70, 11), which must first hold dirt.
    /// </summary>
    [Test]
    [Ignore("Contradicts CheckPossibilityAttachTorchAtEastSideOfBedSecondBlock: the bed's second cell holds the bed, which answers the action, not dirt")]
    public void CheckPossibilityAttachTorchUnderBedSecondBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBed();
        PrepareAreaForTestingRemoveBlockUnderFlatTerrain();

        Vector3i? position;
        Vector3i? adjacentPosition;

        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Assert.AreEqual(_map.GetBlock(eastSideOfBlock).Id, (byte)BlockType.Dirt);

        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 4f, kOriginBlockPosition.z + 1f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 3f, kOriginBlockPosition.z + 1f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, eastSideOfBlock);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Grass fixture, ray straight down from y 72 toward y 71. GetPositions must report (10, 71,
    /// 10). After the torch is used, the torch id must be found one cell lower, at (10, 70, 10).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchOverGrass ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        // The expected hit is two cells above the origin. For the workbench's top test, the same
        // offset is used.
        Vector3i expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 2, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 3f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);

        Assert.AreEqual(position, expectedGrassPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // Every grass test reassigns the expected cell to (10, 70, 10) before checking for the
        // torch, whichever side the ray came from.
        expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        // GetBlock must return a block here, or reading .Id throws before the comparison.
        Assert.IsTrue(_map.GetBlock(expectedGrassPosition).Id == (byte)BlockType.Torch);
    }

    /// <summary>
    /// East-side grass. The ray from world x -7 toward -8 must report (9, 70, 10), yet the torch is
    /// then required at (10, 70, 10), not at the reported cell.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtEastSideOfGrass ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedGrassPosition = new Vector3i(kOriginBlockPosition.x - 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x + 3f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x + 2f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedGrassPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlock(expectedGrassPosition).Id == (byte)BlockType.Torch);
    }

    /// <summary>
    /// West-side grass. The ray from -13 toward -12 must report (11, 70, 10), and the torch is
    /// again required at (10, 70, 10).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtWestSideOfGrass ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedGrassPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-(kOriginBlockPosition.x + 3f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-(kOriginBlockPosition.x + 2f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedGrassPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlock(expectedGrassPosition).Id == (byte)BlockType.Torch);
    }

    /// <summary>
    /// South-side grass. The ray from z 7 toward z 8 must report (10, 70, 9), and the torch is
    /// checked at (10, 70, 10).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtSouthSideOfGrass ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z - 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedGrassPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlock(expectedGrassPosition).Id == (byte)BlockType.Torch);
    }

    /// <summary>
    /// North-side grass. The ray from z 13 toward z 12 must report (10, 70, 11), and the torch is
    /// checked at (10, 70, 10).
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfGrass ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedGrassPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedGrassPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlock(expectedGrassPosition).Id == (byte)BlockType.Torch);
    }

    /// <summary>
    /// Workbench fixture, ray straight down from y 72. GetPositions must report (10, 71, 10), and
    /// PerformActionOnBlock on that ray must return true. No torch is used in the workbench tests.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchOverWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 2, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 3f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// East side of the workbench. The ray from world x -7 toward -8 at y 70 must report (9, 70,
    /// 10), and the action must return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtEastSideOfWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x - 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x + 3f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x + 2f, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// West side. The ray from -13 toward -12 must report (11, 70, 10), and the action must return
    /// true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtWestSideOfWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-(kOriginBlockPosition.x + 3f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-(kOriginBlockPosition.x + 2f), kOriginBlockPosition.y + 1f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// South side. The ray from z 7 toward z 8 must report (10, 70, 9), and the action must return
    /// true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtSouthSideOfWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z - 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z - 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// North side. The ray from z 13 toward z 12 must report (10, 70, 11), and the action must
    /// return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedWorkBenchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1f, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedWorkBenchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// After the workbench is built, RemoveBlockUnderFlatTerrain runs before aiming. The ray then
    /// goes straight up from y 65, and GetPositions must report the origin cell (10, 69, 10)
    /// itself, not a cell above it.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchUnderWorkBench()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWorkBench();
        PrepareAreaForTestingRemoveBlockUnderFlatTerrain();

        Vector3i? position;
        Vector3i? adjacentPosition;

        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 4f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 3f, kOriginBlockPosition.z);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        // This reassigned value is the one the assert compares against: the origin cell at y 69.
        eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y, kOriginBlockPosition.z);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, eastSideOfBlock);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Ladder fixture. Only the direction comes from rayDirection minus rayFrom, which is (0, -1,
    /// 0). The origin is the fixed point (-9.949, 71.978, 9.612), slightly off the cell's center
    /// line. GetPositions must report (10, 70, 10), and after the torch is used that cell must read
    /// as null.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchOverLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 3f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2f, kOriginBlockPosition.z);

        // -10 + 0.051 = -9.949, 69 + 2.978 = 71.978, and 10 - 0.388 = 9.612. The ray falls from
        // just under y 72.
        Ray ray = new Ray(new Vector3(-kOriginBlockPosition.x + 0.051f, kOriginBlockPosition.y + 2.978f, kOriginBlockPosition.z - 0.388f), rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedLadderPosition) == null);
    }

    /// <summary>
    /// East side of the ladder. The direction is (-1, 0, 0), from rayFrom -7 toward -8 at y 69. The
    /// origin is the fixed point (-9.078, 69.1079, 9.56). The expected cell is (9, 69, 10), at y 69
    /// rather than the y 70 used by the other fixtures' side tests. The cell must read as null
    /// after the torch is used.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtEastSideOfLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x - 1, kOriginBlockPosition.y, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x + 3f, kOriginBlockPosition.y, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x + 2f, kOriginBlockPosition.y, kOriginBlockPosition.z);

        // -10 + 0.922 = -9.078 and 10 - 0.44 = 9.56. The ray starts inside the world x span
        // between -10 and -9.
        Ray ray = new Ray(new Vector3(-kOriginBlockPosition.x + 0.922f, kOriginBlockPosition.y + 0.1079f, kOriginBlockPosition.z - 0.44f), rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedLadderPosition) == null);
    }

    /// <summary>
    /// West side of the ladder. The direction is (+1, 0, 0), from -13 toward -12, and the origin is
    /// the fixed point (-10.922, 69.1079, 9.56). GetPositions must report (11, 69, 10), and that
    /// cell must be null after the torch is used.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtWestSideOfLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y, kOriginBlockPosition.z);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-(kOriginBlockPosition.x + 3f), kOriginBlockPosition.y, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-(kOriginBlockPosition.x + 2f), kOriginBlockPosition.y, kOriginBlockPosition.z);

        Ray ray = new Ray(new Vector3(-kOriginBlockPosition.x - 0.922f, kOriginBlockPosition.y + 0.1079f, kOriginBlockPosition.z - 0.44f), rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedLadderPosition) == null);
    }

    /// <summary>
    /// North side of the ladder, using a plain ray from (-10, 69, 13) toward z 12. GetPositions
    /// must report (10, 69, 11), and that cell must be null after the torch is used.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i expectedLadderPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y, kOriginBlockPosition.z + 1);
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, expectedLadderPosition);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(expectedLadderPosition) == null);
    }

    /// <summary>
    /// Under the ladder. Unlike the workbench's under-test, this one makes no
    /// RemoveBlockUnderFlatTerrain call. The ray is built from literal values: origin (-9.87, 68.2,
    /// 9.729) and direction (-0.16, 0.91, -0.35), which Unity's Ray normalizes. GetPositions must
    /// report (10, 68, 10), and that cell must be null after the torch is used.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchUnderLadder()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLadder();
        Vector3i? position;
        Vector3i? adjacentPosition;

        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 4f, kOriginBlockPosition.z);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y - 3f, kOriginBlockPosition.z);

        Ray ray = new Ray(new Vector3(-kOriginBlockPosition.x + 0.13f, kOriginBlockPosition.y - 0.8f, kOriginBlockPosition.z - 0.271f), new Vector3(-0.16f, 0.91f, -0.35f));
        // This reassigned value, one cell below the origin, is the cell both asserts use.
        eastSideOfBlock = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y - 1, kOriginBlockPosition.z);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Assert.AreEqual(position, eastSideOfBlock);
        _player.Inventory[0] = new ItemStack((byte)BlockType.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        Assert.IsTrue(_map.GetBlock(eastSideOfBlock) == null);
    }

    /// <summary>
    /// Wooden door fixture. As a precondition, the door cell (10, 70, 10) must hold data value 2. A
    /// ray at y 70 from z 13 toward z 12 must report (10, 70, 11), and PerformActionOnBlock must
    /// return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfWoodenDoorFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i blockDataPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        // GetBlockData takes x, y and z separately. Its Data value is compared, while the block id
        // is not.
        Assert.IsTrue(_map.GetBlockData(blockDataPosition.x, blockDataPosition.y, blockDataPosition.z).Data == 2);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedTorchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Assert.AreEqual(position, expectedTorchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// Same door precondition, checked on the lower cell at y 70. The ray runs at y 71, one higher,
    /// and must report (10, 71, 11). The action must return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfWoodenDoorSecondBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i blockDataPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlockData(blockDataPosition.x, blockDataPosition.y, blockDataPosition.z).Data == 2);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 2, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedTorchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 2, kOriginBlockPosition.z + 1);
        Assert.AreEqual(position, expectedTorchPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }

    /// <summary>
    /// The first action's return value is not checked. Instead, the data at the door cell (10, 70,
    /// 10) must change from 2 to 6. A second ray from the west then has to report (11, 70, 10), and
    /// an action on it must return true.
    /// </summary>
    [Test]
    public void CheckPossibilityAttachTorchAtNorthSideOfOPenWoodenDoorFirstBlock ()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildWoodenDoor();
        Vector3i? position;
        Vector3i? adjacentPosition;
        Vector3i kOriginBlockPosition = new Vector3i(10, 69, 10);
        Vector3i blockDataPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.IsTrue(_map.GetBlockData(blockDataPosition.x, blockDataPosition.y, blockDataPosition.z).Data == 2);
        Vector3 rayFrom = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 3f);
        Vector3 rayDirection = new Vector3(-kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 2f);
        Ray ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        Vector3i expectedTorchPosition = new Vector3i(kOriginBlockPosition.x, kOriginBlockPosition.y + 1, kOriginBlockPosition.z + 1);
        Assert.AreEqual(position, expectedTorchPosition);
        // The later GetBlockData check depends on this call running first. Without it, the value
        // stays 2 and the next assert fails.
        _map.PerformActionOnBlock(ray);
        Assert.IsTrue(_map.GetBlockData(blockDataPosition.x, blockDataPosition.y, blockDataPosition.z).Data == 6);
        // -x - 3f equals -(x + 3f), the west-side start of -13. The direction works out to (+1, 0,
        // 0).
        rayFrom = new Vector3(-kOriginBlockPosition.x - 3f, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        rayDirection = new Vector3(-kOriginBlockPosition.x - 2f, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        ray = new Ray(rayFrom, rayDirection - rayFrom);
        _map.GetPositions(ray, out position, out adjacentPosition);
        // blockDataPosition is reused here as the expected hit cell, (11, 70, 10). It no longer
        // refers to the door cell.
        blockDataPosition = new Vector3i(kOriginBlockPosition.x + 1, kOriginBlockPosition.y + 1, kOriginBlockPosition.z);
        Assert.AreEqual(position, blockDataPosition);
        Assert.IsTrue(_map.PerformActionOnBlock(ray));
    }
}
