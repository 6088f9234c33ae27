/*
 * Exercises Map.UseItem with item id 124 against a prepared scene. Each test clears the cells
 * around (10, 69, 10), builds one kind of block there with a shared helper, casts a Ray at it, and
 * checks which cells end up holding what. Rays are built in world space with x negated, while
 * GetBlock and GetPositions take cell coordinates with positive x, so a ray at x = -10 addresses
 * cell column x = 10. Most tests expect the use to leave the checked cell empty. The snow-block
 * test instead expects id 65 there, and the south-side test expects the grass to survive. The
 * TearDown removes the collider container and the instantiated scripts after every test.
 */
using Assets.Scripts.Tools.FileProcessing;
using NUnit.Framework;
using Rhino.Mocks;
using UnityEngine;
using FBRLogger;

public partial class BuildingBlockTester : BaseTest
{
	[Test]
    public void CheckPossibilityAttachIronDoorToSouthSideOfGrass()
    {
        // Clearing runs before building, so the helper's block goes into cells that hold nothing
        // left over from earlier tests.
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();

        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Start point is (-10, 70, 7): one level above the base cell and three cells short of it
        // on z, so the ray travels toward larger z and meets the grass column at z = 10.
        Vector3 rayStart = new Vector3(
            -glassCoords.x,
            glassCoords.y + 1,
            glassCoords.z - 3);
        Vector3 rayEnd = new Vector3(
            -glassCoords.x,
            glassCoords.y + 1,
            glassCoords.z - 2);

        // Direction is rayEnd - rayStart, a unit step along +z with no vertical part.
        Ray ray = new Ray(rayStart, rayEnd - rayStart);

        Vector3i? position;
        Vector3i? adjacentPosition;
        // GetPositions fills both out values from the ray; only position is asserted here.
        _map.GetPositions(ray, out position, out adjacentPosition);

        // Expected position is (10, 70, 9), the cell one step before the grass on the ray's side
        // rather than the grass cell itself: x stays 10, y is 69 + 1, and z is 10 - 1.
        Vector3i rightResult = new Vector3i( glassCoords.x, glassCoords.y + 1, glassCoords.z - 1 );
        Assert.AreEqual(position, rightResult);

        // Slot 0 gets a stack of one item with id 124 and is made the current item, which is the
        // value UseItem receives.
        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        // Same ray as the GetPositions check, so the use is aimed at the face of (10, 70, 10) that
        // looks toward lower z.
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // Only the grass cell is checked: the test passes as long as the use neither replaced nor
        // removed the grass at (10, 70, 10). Whatever appeared at z = 9 is not asserted.
        rightResult = new Vector3i( glassCoords.x, glassCoords.y + 1, glassCoords.z );
        Assert.AreEqual(_map.GetBlock(rightResult).Id, Block.Grass);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverFlower()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildFlower();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Ray from (-10, 72, 10) toward (-10, 71, 10) has direction (0, -1, 0), straight down the
        // column x = 10, z = 10 toward the block the helper built.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // A null block at (10, 71, 10) means UseItem placed nothing in that cell.
        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverTorch()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildTorch();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Same downward ray as the flower test; only the helper that builds the target differs.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverDirtBlockAndTheSecondBlockIsOccupiedByTorch()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildDirt();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Block id 2 goes to (10, 71, 11), one step along z and two levels above the base cell,
        // before the torch is used.
        _map.SetBlockAndRecompute(new BlockData(2), new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z + 1 ), true);

        // Following the rule shown in the south-side test (position is the cell just before the
        // first occupied one), this ray along +z at y = 71 aims the torch into (10, 71, 10), which
        // is the cell directly above (10, 70, 10).
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z - 3);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z - 2);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack(Block.Torch, 64);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        // The second ray starts at (-10, 70, 10) and points down toward y = 69; the assertion
        // below pins its position to (10, 70, 10).
        startVector = new Vector3(-glassCoords.x, glassCoords.y + 1, glassCoords.z);
        buildVector = new Vector3(-glassCoords.x, glassCoords.y, glassCoords.z);
        ray = new Ray(startVector, buildVector - startVector);

        Vector3i? position;
        Vector3i? adjacentPosition;

        _map.GetPositions(ray, out position, out adjacentPosition);

        Vector3i rightResult = new Vector3i( glassCoords.x, glassCoords.y + 1, glassCoords.z );
        Assert.AreEqual(position, rightResult);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];

        // With the cell above already taken, the assertion expects UseItem to leave (10, 70, 10)
        // empty.
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 1, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }
	
    [Test]
    public void CheckPossibilityAttachIronDoorOverGlass()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGlass();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Downward ray over the glass column; the expected outcome is the same empty cell at y =
        // 71 as for flower and torch.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverIce()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildIce();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Same setup and expectation as the glass test, with ice built by the helper instead.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverSnowBlock()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnowBlock();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        // This is the only downward-ray test here that expects a placement: after the use, cell
        // (10, 71, 10) must hold a block with id 65 rather than stay empty. GetBlock must
        // therefore return a block, or reading Id fails.
        Assert.AreEqual(_map.GetBlock(putDoorBlock).Id, (byte)65);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverLeave()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildLeave();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Same downward ray and empty-cell expectation, with the helper building leaves.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverSnow()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildSnow();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Same downward ray and empty-cell expectation, with the helper building snow.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [Test]
    public void CheckPossibilityAttachIronDoorOverGrass()
    {
        PrepareAreaForTestingMakeEmpty();
        PrepareAreaForTestingBuildGrass();
        Vector3i glassCoords = new Vector3i(10, 69, 10 );
        // Unlike the south-side test, this ray comes from above the grass, and the expected result
        // is an empty cell over it instead of the grass surviving a side use.
        Vector3 startVector = new Vector3(-glassCoords.x, glassCoords.y + 3, glassCoords.z);
        Vector3 buildVector = new Vector3(-glassCoords.x, glassCoords.y + 2, glassCoords.z);
        Ray ray = new Ray(startVector, buildVector - startVector);

        _player.Inventory[0] = new ItemStack((byte)124, 1);
        _player.Inventory.CurrentItem = _player.Inventory[0];
        _map.UseItem(ray, _player.Inventory.CurrentItem);

        Vector3i putDoorBlock = new Vector3i( glassCoords.x, glassCoords.y + 2, glassCoords.z );
        Assert.IsTrue(_map.GetBlock(putDoorBlock) == null);
    }

    [TearDown]
    public void CleanUp()
    {
        Logger.Log("Flat Map Cleanup");
        // The container is looked up by name, so the cleanup only acts if an object with exactly
        // that name exists.
        GameObject goContainer = GameObject.Find("CollidersContainer");
        if (goContainer != null)
        {
            // DestroyImmediate removes the object at once rather than at the end of the frame as
            // Object.Destroy would, so it is gone before the next test's SetUp runs.
            Object.DestroyImmediate(goContainer);
        }
		// Releases the scripts that were created through this instantiator for the test.
		_scriptInstantiator.CleanUp();
    }
}
