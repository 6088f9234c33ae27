/*
 * NUnit tests that check whether a bed can be placed on top of a pair of neighbouring blocks,
 * driven through _map.UseItem with rays aimed at the world. Each test first calls
 * PrepareAreaForTestingMakeEmpty. It then either lays the base itself with SetBlockAndRecompute or
 * calls one of the PrepareAreaForTestingBuildBlockAnd helpers, which build a base column at z and
 * put a second item at z+1. The test then puts a bed stack into inventory slot 0, makes it the
 * current item and uses it along a downward ray. The result is read back with _map.GetBlock at the
 * cell the bed would occupy, which is either empty (null) or holds id 75.
 */
using NUnit.Framework;

public partial class BuildingBlockTester : BaseTest
{
#region Prepare areas for tests

	/// <summary>
	/// Builds the setup for the bed-next-to-bed case: a base of three blocks at z, z+1 and z+2, an
	/// extra item-2 block dropped onto the z column, and then a bed used on the z+1 column. The
	/// later test aims one cell higher than the other tests because the z column is one block
	/// taller.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndBed()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		// The trailing true is passed to every SetBlockAndRecompute call in this file, so all base
		// blocks are written the same way.
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 2), true);
		// This ray starts at y+4 rather than y+3, the same height the matching test uses for its
		// ray. With area (10, 69, 10) it runs from (-10, 73, 10) to (-10, 72, 10).
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		// Direction is end minus start, so (0, -1, 0): a unit vector straight down the column.
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		// The slot is filled before CurrentItem is read from it, so CurrentItem refers to the
		// stack just put in slot 0. Reversing these two lines would leave CurrentItem holding
		// whatever the slot held before.
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		// The first use drops an item-2 block onto the z column, and it must come before the bed
		// so the z column is already raised when the bed goes onto z+1.
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		// The second ray sits over z+1 and starts at y+3, one cell lower than the first. Its start
		// is (-10, 72, 11).
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Slot 0 is overwritten with a bed stack, so the item-2 stack from above is no longer in
		// the inventory.
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Places two base blocks at z and z+1, drops an item-2 block onto the z column, then uses a
	/// torch on the z+1 column. The remaining builders follow this same sequence and differ only in
	/// the second item or in the base layout.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndTorch()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		// Both rays here start at y+3. From (-10, 72, 10) the ray points down at the base block at
		// y = 69.
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		_player.Inventory[0] = new ItemStack(Block.Torch, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		// The torch is used after the z column has been raised, so the two columns are left at
		// different heights before the test's bed use.
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same layout as the torch builder, but the item used on the z+1 column is id 122.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndFlower()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Item id 122 is given as a raw number here, where other builders use Block constants.
		_player.Inventory[0] = new ItemStack(122, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same layout, with item id 18 used on the z+1 column.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndLeave()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Id 18 also appears later as a base block in CheckPossibilityAttachBedOverTwoLeaveBlocks.
		_player.Inventory[0] = new ItemStack(18, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}	

	/// <summary>
	/// Same layout, with Block.Grass used on the z+1 column.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndGrass()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		_player.Inventory[0] = new ItemStack(Block.Grass, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same layout, with Block.Snow used on the z+1 column. This is a different constant from
	/// Block.SnowBlock, which one of the tests uses as a base block.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndSnow()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		_player.Inventory[0] = new ItemStack(Block.Snow, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Uses the same base and raised z column as the others, but the second item, id 76, is used
	/// with a horizontal ray instead of a downward one.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndLadder()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		// This ray stays at height y+1 (70) and runs from z+3 toward z+2, so its direction is (0,
		// 0, -1). It travels along the row toward the base blocks rather than down onto them.
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 1, area.z + 3);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 1, area.z + 2);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// The item-76 stack replaces the item-2 stack in slot 0 before the second use.
		_player.Inventory[0] = new ItemStack(76, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Same layout as the torch builder, with item id 58 used on the z+1 column.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndWorkBench()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		_player.Inventory[0] = new ItemStack(58, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Differs from the other builders in its base: the second block sits at y-1 (68) under z+1, so
	/// the z+1 column is one lower than the z column.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndWoodenDoor()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		// Because of the y-1 offset, the later downward ray at z+1 from y+3 has one more empty
		// cell to cross before it reaches this block.
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y - 1, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Block.WoodenDoor is used from y+3 over z+1, the column whose base block was set one
		// lower.
		_player.Inventory[0] = new ItemStack(Block.WoodenDoor, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

	/// <summary>
	/// Identical in layout to the wooden door builder, including the y-1 base at z+1. The item used
	/// is id 124.
	/// </summary>
	private void PrepareAreaForTestingBuildBlockAndIronDoor()
	{
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y - 1, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(2, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Id 124 is the only difference from the wooden door builder.
		_player.Inventory[0] = new ItemStack(124, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
	}

#endregion	

#region Check test where attach bed on blocks

	/// <summary>
	/// The item at z+1 goes in first and the bed second, the reverse of the builders' order. This
	/// way the neighbouring column already holds item 122 when the bed is tried at z. Both rays
	/// start at y+3, so with y = 69 the checked cell is (10, 70, 10), directly above the z base
	/// block. The test passes only if that cell is left empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoBlocksButTheSecondIsOccupiedByFlower()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		// Both base blocks sit at y = 69, so before item 122 is used the two columns are the same
		// height.
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart2 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z + 1);
		UnityEngine.Vector3 rayEnd2 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z + 1);
		UnityEngine.Ray ray2 = new UnityEngine.Ray(rayStart2, rayEnd2 - rayStart2);
		// Item 122 is put into slot 0 and made current before the first UseItem, so that use
		// places 122 and not a bed.
		_player.Inventory[0] = new ItemStack(122, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray2, _player.Inventory.CurrentItem);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		// A null from GetBlock is what the test reads as no bed having been placed.
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Uses Block.SnowBlock for both base blocks. Unlike most tests in this region, it expects the
	/// bed to be there: id 75 at (10, 70, 10).
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoSnowBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		// Block.SnowBlock is passed where the other tests pass a raw id, with the same three
		// trailing arguments.
		_map.SetBlockAndRecompute(new BlockData(Block.SnowBlock, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(Block.SnowBlock, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		// The id is cast to byte to match the type of Id in this comparison. If GetBlock returned
		// null here, reading Id would throw instead of failing the assertion.
		Assert.AreEqual(_map.GetBlock(areaTop).Id, (byte)75);
	}

	/// <summary>
	/// Base blocks are id 80, and the bed use over them is expected to leave (10, 70, 10) empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoIceBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(80, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(80, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Base blocks are id 20, and the expected result again is an empty cell above the z block.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoGlassBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(20, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(20, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Base blocks are id 18, the same id the leave builder uses as its second item. The bed is
	/// again expected not to appear.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoLeaveBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(18, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(18, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Here id 122 is the base itself, not a second item, and nothing is expected at y+1.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoFlowerBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(122, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(122, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Block.Torch is written directly as both base cells through BlockData, not placed with
	/// UseItem. The test expects the bed use above them to leave y+1 empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverTwoTorchBlocks()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(Block.Torch, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(Block.Torch, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 2, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 1, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Both base blocks are at y, but the bed ray starts at y+4 (73) and there is no null check.
	/// Instead the same ray is passed to PerformActionOnBlock after the bed use, and the test
	/// asserts that call returns true.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBed()
	{
		PrepareAreaForTestingMakeEmpty();
		Vector3i area = new Vector3i(10, 69, 10);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), area, true);
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1), new Vector3i(area.x, area.y, area.z + 1), true);
		// Start (-10, 73, 10), end (-10, 72, 10). This ray is also reused below for
		// PerformActionOnBlock.
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		// PerformActionOnBlock takes only the ray, so it acts on whatever that ray reaches after
		// the UseItem call above.
		Assert.IsTrue(_map.PerformActionOnBlock(ray1));
	}

	/// <summary>
	/// Relies on PrepareAreaForTestingBuildBlockAndBed having raised the z column and placed a bed
	/// on z+1. The new bed is aimed from y+4 (73), one cell higher than the single-block tests. The
	/// check therefore moves up one as well, to y+2 (71), and that cell must stay empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsBed()
	{
		PrepareAreaForTestingMakeEmpty();
		// Must follow PrepareAreaForTestingMakeEmpty, so the builder's blocks go in after that
		// call and not before it.
		PrepareAreaForTestingBuildBlockAndBed();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		// y+2 rather than y+1, because the builder's item-2 block already fills y+1 on the z
		// column.
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps as the previous test, but the neighbouring z+1 column holds item 122 from the
	/// flower builder. The bed is expected to be refused at (10, 71, 10).
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsFlower()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndFlower();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps with the torch builder, and the same expectation that (10, 71, 10) stays empty.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsTorch()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndTorch();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps with the leave builder (item 18 on z+1), expecting no bed at y+2.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsLeave()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndLeave();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps with the snow builder (Block.Snow on z+1), expecting no bed at y+2.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsSnow()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndSnow();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps with the grass builder (Block.Grass on z+1), expecting no bed at y+2.
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsGrass()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndGrass();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		Assert.IsTrue(_map.GetBlock(areaTop) == null);
	}

	/// <summary>
	/// Same steps with the work bench builder (item 58 on z+1). This is the one builder-based test
	/// that expects the bed to be placed: id 75 must be found at (10, 71, 10).
	/// </summary>
	[Test]
	public void CheckPossibilityAttachBedOverBlockWhereTheSecondBlockIsWorkBench()
	{
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildBlockAndWorkBench();
		Vector3i area = new Vector3i(10, 69, 10);
		UnityEngine.Vector3 rayStart1 = new UnityEngine.Vector3(-area.x, area.y + 4, area.z);
		UnityEngine.Vector3 rayEnd1 = new UnityEngine.Vector3(-area.x, area.y + 3, area.z);
		UnityEngine.Ray ray1 = new UnityEngine.Ray(rayStart1, rayEnd1 - rayStart1);
		_player.Inventory[0] = new ItemStack(Block.Bed, 64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray1, _player.Inventory.CurrentItem);
		Vector3i areaTop = new Vector3i(area.x, area.y + 2, area.z);
		// Reads Id directly, so this test needs GetBlock to return a block at y+2. The other
		// builder-based tests here expect null at that cell.
		Assert.AreEqual(_map.GetBlock(areaTop).Id, (byte)75);
	}

#endregion	
}
