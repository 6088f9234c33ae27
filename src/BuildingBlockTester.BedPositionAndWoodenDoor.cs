/*
 * NUnit tests that place beds and doors through the map's item-use path and then read back what
 * landed in the block grid. Every test first calls PrepareAreaForTestingMakeEmpty. It then builds
 * support blocks, either with a PrepareAreaForTesting helper or with direct SetBlockAndRecompute
 * calls. Next it casts a ray, puts a stack in inventory slot 0, makes that stack current and
 * passes it to _map.UseItem. Last, it inspects cells with GetBlock or GetBlockData, both of which
 * read the shared _map that _player's actions change. Placement tests expect a refused item to
 * leave its cell null or leave the existing block untouched, while orientation tests map the
 * player's yaw to the data value stored in each half.
 */
using NUnit.Framework;


using Rhino.Mocks;

using UnityEngine;

public partial class BuildingBlockTester : BaseTest {

    //===========Bed

    [Test]
    public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsLadder() {
        // Clearing comes before the build helper so the helper's blocks are the only ones near the
        // target column.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildBlockAndLadder();
        // (10, 69, 10) is the base cell. The rays below use -position.x as their world x while
        // cell checks use position.x, so the ray and the checked column line up only through that
        // sign flip.
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 4, position.z);
        var direction = new Vector3(-position.x, position.y + 3, position.z);
        // Origin and target share x and z, so the direction is (0, -1, 0): a straight drop from y
        // + 4 = 73 toward y + 3 = 72.
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        // UseItem receives the current item, so slot 0 has to be filled before CurrentItem is
        // pointed at it.
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // y + 2 = 71 is where the bed would sit if placed on whatever the helper built at 70, and
        // null there means the bed was refused.
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }
    [Test]
    public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsWoodenDoor() {
        PrepareAreaForTestingMakeEmpty();
        // Same ray and check as the ladder test, with only the helper's second block changed, so
        // any difference in outcome comes from that block type.
        PrepareAreaForTestingBuildBlockAndWoodenDoor();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 4, position.z);
        var direction = new Vector3(-position.x, position.y + 3, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }
    [Test]
    public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsIronDoor() {
        PrepareAreaForTestingMakeEmpty();
        // Third variant of the same setup, with the iron door as the second block.
        PrepareAreaForTestingBuildBlockAndIronDoor();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 4, position.z);
        var direction = new Vector3(-position.x, position.y + 3, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }
    [Test]
    public void CheckPossibilityAttachBedOverTwoBlocksButFirstIsOccupiedBySnow() {
        PrepareAreaForTestingMakeEmpty();
        var position = new Vector3i(10, 69, 10);
        // The two cobblestones at z = 10 and z = 11 give the two-cell footprint a bed needs, since
        // both orientation tests facing +z use this same pair.
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y, position.z + 1), true);
        // Downward ray from y + 3 = 72 aimed at the top of the cobblestone column at z = 10.
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        // The snow is placed first, through the same item path, into the cell above the z = 10
        // cobblestone, and the bed is then aimed at exactly that spot.
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // The ray is rebuilt with identical values, so the bed targets the cell the snow now
        // fills.
        globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        direction = new Vector3(-position.x, position.y + 2, position.z);
        ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // The cell at y + 1 = 70 must still hold snow, so the bed may neither replace it nor be
        // placed on top of it at that cell.
        Assert.AreEqual(_map.GetBlock(checkPosition).Id, Block.Snow);
    }
    [Test]
    public void CheckPossibilityAttachBedOverTwoBlocksButFirstIsOccupiedByGrass() {
        PrepareAreaForTestingMakeEmpty();
        var position = new Vector3i(10, 69, 10);
        // Same setup as the snow case, but grass is placed into the first cell instead.
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y, position.z + 1), true);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        direction = new Vector3(-position.x, position.y + 2, position.z);
        ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // Grass must survive the bed placement just as snow did.
        Assert.AreEqual(_map.GetBlock(checkPosition).Id, Block.Grass);
    }
    [Test]
    public void CheckPossibilityAttachBedOverTwoBlocksButSecondIsOccupiedBySnow() {
        PrepareAreaForTestingMakeEmpty();
        var position = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y, position.z + 1), true);
        // Here the snow ray is shifted to z + 1, so the snow fills the cell above the second
        // cobblestone rather than the one the bed is aimed at.
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z + 1);
        var direction = new Vector3(-position.x, position.y + 2, position.z + 1);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Snow, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // The bed ray goes back to z = 10, whose cell above is still free.
        globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        direction = new Vector3(-position.x, position.y + 2, position.z);
        ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // The free first cell stays null, so the test expects a blocked second half to stop the
        // whole bed, not just one half.
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }
    [Test]
    public void CheckRightBedPositionAfterAttachingAtNorthDirection() {
        PrepareAreaForTestingMakeEmpty();
        // Yaw 0 in Unity faces world +z, which is why the second cobblestone and the bed's second
        // half are at z + 1.
        _player.Rotation = Quaternion.Euler(0, 0, 0);
        var pos = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), pos, true);
        // This second support is what the bed's far half rests on, and its position has to follow
        // the facing or the bed has only one supported cell.
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(pos.x, pos.y, pos.z + 1), true);
        Vector3 globalOrigin = new Vector3(-pos.x, pos.y + 3, pos.z);
        Vector3 direction = new Vector3(-pos.x, pos.y + 2, pos.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(pos.x, pos.y + 1, pos.z);
        BlockData data = _map.GetBlockData(checkPosition);
        // Facing +z stores 2 in the near half at (10, 70, 10).
        Assert.IsTrue(data.Data == 2);
        checkPosition = new Vector3i(pos.x, pos.y + 1, pos.z + 1);
        data = _map.GetBlockData(checkPosition);
        // The far half at (10, 70, 11) holds 10 = 2 + 8. Across all four bed tests, the second
        // half is always the first half's value plus 8.
        Assert.IsTrue(data.Data == 10);
    }
    [Test]
    public void CheckRightBedPositionAfterAttachingAtSouthDirection() {
        PrepareAreaForTestingMakeEmpty();
        // Yaw 180 faces world -z, so the second support moves to z - 1.
        _player.Rotation = Quaternion.Euler(0, 180, 0);
        var position = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y, position.z - 1), true);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // Facing -z stores 0 in the near half and 8 in the half at z - 1.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 0);
        checkPosition = new Vector3i(position.x, position.y + 1, position.z - 1);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 8);
    }
    [Test]
    public void CheckRightBedPositionAfterAttachingAtWestDirection() {
        PrepareAreaForTestingMakeEmpty();
        // Unity yaw -90 faces world -x, but the support goes at x + 1. This matches the negated x
        // the rays use, so world -x corresponds to cell +x.
        _player.Rotation = Quaternion.Euler(0, -90, 0);
        var position = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x + 1, position.y, position.z), true);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // Facing world -x stores 1 near and 9 at x + 1. Yaw 0, 180, -90 and 90 give 2, 0, 1 and 3
        // respectively.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 1);
        checkPosition = new Vector3i(position.x + 1, position.y + 1, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 9);
    }
    [Test]
    public void CheckRightBedPositionAfterAttachingAtEastDirection() {
        PrepareAreaForTestingMakeEmpty();
        // Yaw 90 faces world +x, which through the same sign flip is cell x - 1.
        _player.Rotation = Quaternion.Euler(0, 90, 0);
        var position = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        // The second support sits at x - 1, mirroring the west test.
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x - 1, position.y, position.z), true);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 3);
        checkPosition = new Vector3i(position.x - 1, position.y + 1, position.z);
        // Facing world +x stores 3 near and 11 = 3 + 8 at x - 1.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 11);
    }
    [Test]
    public void CheckPossibilityAttachBedOverTwoBlocksButSecondIsOccupiedByGrass() {
        PrepareAreaForTestingMakeEmpty();
        var position = new Vector3i(10, 69, 10);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), position, true);
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y, position.z + 1), true);
        // Grass goes into the second-half cell (above z + 1) before the bed is aimed at z = 10,
        // the grass counterpart of the snow case.
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z + 1);
        var direction = new Vector3(-position.x, position.y + 2, position.z + 1);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Grass, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        direction = new Vector3(-position.x, position.y + 2, position.z);
        ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Bed, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // The free first cell must stay empty, because a grass-filled second cell blocks the whole
        // bed.
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }
    [Test]
    public void CheckPossibilityAttachWoodenDoorToSouthSideOfGrass() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        var position = new Vector3i(10, 69, 10);
        // This ray is horizontal. It starts at (-10, 70, 7), heads toward z = 8, and travels along
        // +z at height y + 1 = 70.
        var globalOrigin = new Vector3(-position.x, position.y + 1, position.z - 3);
        var direction = new Vector3(-position.x, position.y + 1, position.z - 2);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        Vector3i? hitPosition;
        Vector3i? prevPosition;
        // GetPositions reports the ray's hit without changing the map, so it can check the aim
        // before UseItem acts on it.
        _map.GetPositions(ray, out hitPosition, out prevPosition);
        var expectedPosition = new Vector3i(position.x, position.y + 1, position.z - 1);
        // The expected hit is (10, 70, 9), one cell in front of (10, 70, 10), where grass is
        // asserted below.
        Assert.AreEqual(hitPosition, expectedPosition);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedPosition = new Vector3i(position.x, position.y + 1, position.z);
        // After the door is used, the grass cell must still hold grass, so the door did not
        // overwrite it.
        Assert.AreEqual(_map.GetBlock(expectedPosition).Id, Block.Grass);
    }

    //=============Flower
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverFlower() {
        PrepareAreaForTestingMakeEmpty();
        // Door tests aim at y + 2 rather than y + 1, so the check below looks at the cell above
        // the helper's block.
        PrepareAreaForTestingBuildFlower();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        // Null at y + 2 = 71 means nothing was placed there.
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //=============Torch
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverTorch() {
        PrepareAreaForTestingMakeEmpty();
        // Same ray and check as the flower test, over the torch helper's blocks.
        PrepareAreaForTestingBuildTorch();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //==================Dirt
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverDirtBlockAndTheSecondBlockIsOccupiedByTorch() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        var position = new Vector3i(10, 69, 10);
        // This cobblestone sits at (10, 71, 11), at door top height and one cell toward +z.
        _map.SetBlockAndRecompute(new BlockData(Block.Cobblestone, 0, 1, 1), new Vector3i(position.x, position.y + 2, position.z + 1), true);
        // The torch ray runs along +z at height y + 2 = 71, from z = 7 toward z = 8, heading for
        // that cobblestone.
        var globalOrigin = new Vector3(-position.x, position.y + 2, position.z - 3);
        var direction = new Vector3(-position.x, position.y + 2, position.z - 2);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        // The door ray then drops straight down at z = 10, from y + 1 = 70 toward 69.
        globalOrigin = new Vector3(-position.x, position.y + 1, position.z);
        direction = new Vector3(-position.x, position.y, position.z);
        ray = new Ray(globalOrigin, direction - globalOrigin);
        Vector3i? hitPosition;
        Vector3i? prevPosition;
        // Confirms the door ray reports a hit at (10, 70, 10) before the door is used.
        _map.GetPositions(ray, out hitPosition, out prevPosition);
        var expectedPosition = new Vector3i(position.x, position.y + 1, position.z);
        Assert.AreEqual(hitPosition, expectedPosition);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        expectedPosition = new Vector3i(position.x, position.y + 1, position.z);
        // The reported hit cell must still be empty after the door is used, so the door is refused
        // in this arrangement.
        Assert.IsTrue(_map.GetBlock(expectedPosition) == null);
    }

    //==============Glass
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverGlass() {
        PrepareAreaForTestingMakeEmpty();
        // Glass variant of the door-over-block check, with the same ray and the same y + 2 check.
        PrepareAreaForTestingBuildGlass();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //==============Ice==================
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverIce() {
        PrepareAreaForTestingMakeEmpty();
        // Ice variant, with identical ray and expectations.
        PrepareAreaForTestingBuildIce();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //===============SnowBlock==============
    [Test]
    [Ignore("Contradicts CheckPossibilityAttachIronDoorOverSnowBlock: a door stands at y + 2 over a snow block")]
    public void CheckPossibilityAttachWoodenDoorOverSnowBlock() {
        PrepareAreaForTestingMakeEmpty();
        // Unlike its siblings, this test expects a block rather than null at y + 2.
        PrepareAreaForTestingBuildSnowBlock();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        // Asserts the snow block id at (10, 71, 10).
        Assert.AreEqual(_map.GetBlock(checkPosition).Id, Block.SnowBlock);
    }

    //===============Leaves
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverLeave() {
        PrepareAreaForTestingMakeEmpty();
        // Leaves variant, expecting y + 2 to stay empty.
        PrepareAreaForTestingBuildLeave();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //==============Snow
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverSnow() {
        PrepareAreaForTestingMakeEmpty();
        // Snow variant, with the same expectations as the flower test.
        PrepareAreaForTestingBuildSnow();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //=====================Grass==========
    [Test]
    public void CheckPossibilityAttachWoodenDoorOverGrass() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        // A stack of 1 instead of 64, while ray and check match the other door-over-block tests.
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlock(checkPosition) == null);
    }

    //===============Wood door position========
    [Test]
    public void CheckRightDoorPositionAfterAttachingAtNorthDirection() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        // Door orientation tests share the dirt setup and the downward ray at z = 10, varying only
        // the yaw.
        _player.Rotation = Quaternion.Euler(0, 0, 0);
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        // Yaw 0 stores 2 in the lower door cell at y + 1 = 70.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 2);
        checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        // The upper cell at y + 2 holds 10 = 2 + 8, the same half offset the bed tests show, here
        // stacked vertically.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 10);
    }
    [Test]
    public void CheckRightDoorPositionAfterAttachingAtSouthDirection() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        // Yaw 180 is expected to give 0 below and 8 above.
        _player.Rotation = Quaternion.Euler(0, 180, 0);
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 0);
        checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 8);
    }
    [Test]
    public void CheckRightDoorPositionAfterAttachingAtWestDirection() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        // Yaw -90 is expected to give 1 below and 9 above, matching the bed's value for this
        // facing.
        _player.Rotation = Quaternion.Euler(0, -90, 0);
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 1);
        checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 9);
    }
    [Test]
    public void CheckRightDoorPositionAfterAttachingAtEastDirection() {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        // Yaw 90 is expected to give 3 below and 11 above.
        _player.Rotation = Quaternion.Euler(0, 90, 0);
        var position = new Vector3i(10, 69, 10);
        var globalOrigin = new Vector3(-position.x, position.y + 3, position.z);
        var direction = new Vector3(-position.x, position.y + 2, position.z);
        var ray = new Ray(globalOrigin, direction - globalOrigin);
        _player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);
        var checkPosition = new Vector3i(position.x, position.y + 1, position.z);
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 3);
        checkPosition = new Vector3i(position.x, position.y + 2, position.z);
        // Together these four tests fix the yaw-to-data table 0→2, 180→0, -90→1, 90→3 for doors,
        // identical to the one used for beds.
        Assert.IsTrue(_map.GetBlockData(checkPosition).Data == 11);
    }
}
