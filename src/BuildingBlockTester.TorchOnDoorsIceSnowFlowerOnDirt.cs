/*
 * These tests cast rays at a small test scene to check whether a torch can be attached to doors,
 * ice, leaves, cactus, glass and snow, and whether item 122 can be placed on dirt. Each test first
 * clears the area, then builds a structure around block (10,69,10), then casts a ray whose world x
 * is the negated block x. Because of that negation, moving toward smaller world x moves toward
 * larger block x. GetPositions reports the cell the ray reaches just before the block it stops at,
 * and each test compares that with the cell it aims for. The test then either calls
 * PerformActionOnBlock and requires true, or puts 64 torches or item 122 in slot 0, selects it,
 * calls UseItem and checks which block ends up in the target cell.
 */
using NUnit.Framework;
using UnityEngine;

public partial class BuildingBlockTester :BaseTest {

	//door test

	[Test] public void CheckPossibilityAttachTorchAtSouthSideOfWoodenDoorFirstBlock(){
		// Clearing must come before building, so that blocks left by an earlier test cannot stop
		// the ray early or change the expected cell.
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		// Base cell of the structure that every test in this file aims at; the door's two cells
		// sit at y+1 and y+2 above it.
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		// This precondition fails early if the builder did not leave data value 2 in the door's
		// lower cell, so a later ray failure is not blamed on the ray.
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y+1, pos.z).Data == 2);
		Vector3 startpoint, endPoint;
		// With pos (10,69,10) the ray runs from (-10,70,7) toward (-10,70,8), one unit along +z.
		// It crosses z 8 and 9 before reaching the door at z 10, so the expected collision cell is
		// (10,70,9).
		startpoint = new Vector3(-pos.x, pos.y + 1, pos.z - 3);
		endPoint = new Vector3(-pos.x, pos.y + 1, pos.z-2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		// hitResult is filled here as well, but only collisionResult is checked against the
		// expected cell.
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+1, pos.z-1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		// PerformActionOnBlock is given the same ray again rather than the computed cell, and the
		// test only requires it to report true.
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtSouthSideOfWoodenDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y+1, pos.z).Data == 2);
		Vector3 startpoint, endPoint;
		// Same south-side cast as the first-block test, raised one cell so that it meets the
		// door's upper cell at y+2; the collision cell becomes (10,71,9).
		startpoint = new Vector3(-pos.x, pos.y+2, pos.z-3);
		endPoint = new Vector3(-pos.x, pos.y+2, pos.z-2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+2, pos.z-1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtEastSideOfWoodenDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y+1, pos.z).Data == 2);


		// The start x is -10+2.091 = -7.909, about block x 7.9. The direction -1 in world x moves
		// toward larger block x, so the ray reaches the door at x 10 and reports x 9. The
		// fractional y and z offsets keep the start off the grid lines.
		var ray = new Ray(new Vector3(-pos.x+2.091f, pos.y + 1.26f,pos.z-0.434f),new Vector3(-1f,0f,0f));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x-1, pos.y+1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
		
	}

	[Test] public void CheckPossibilityAttachTorchAtEastSideOfWoodenDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		// The upper door cell is checked for data value 10, while the lower cell holds 2 in the
		// other tests.
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 2, pos.z).Data == 10);
		
		// Same east-side cast as the first-block test, one cell higher, so the expected collision
		// moves to (9,71,10).
		var ray = new Ray(new Vector3(-pos.x+2.091f, pos.y + 2.26f,pos.z-0.434f),new Vector3(-1f,0f,0f));

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x-1, pos.y+2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtWestSideOfWoodenDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);


		// The start x is -10-1.911 = -11.911, about block x 11.9. The direction +1 in world x
		// lowers block x, so the ray stops at the door and reports x 11.
		var ray = new Ray(new Vector3(-pos.x-1.911f, pos.y + 1.26f,pos.z-0.434f),new Vector3(1,0,0));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x+1, pos.y + 1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtWestSideOfWoodenDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 2, pos.z).Data == 10);
		
		// West-side cast at the upper door cell; the expected collision is (11,71,10).
		var ray = new Ray(new Vector3(-pos.x-1.911f, pos.y + 2.26f,pos.z-0.434f),new Vector3(1,0,0));

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x+1, pos.y+2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchOverWoodenDoor(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildWoodenDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);


		// The ray descends from y 73 and meets the door's top cell at y 71, so the cell above it,
		// (10,72,10), is the expected collision.
		var ray = new Ray(new Vector3(-pos.x, pos.y + 4,pos.z-0.434f),new Vector3(0,-1,0));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 3, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtNorthSideOfIronDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		// The iron door tests repeat the wooden door casts, with the iron door builder in place of
		// the wooden one.
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);

		Vector3 startpoint, endPoint;
		// North-side cast from z 13 toward z 12, so block z decreases; the door at z 10 leaves
		// (10,70,11) as the collision cell.
		startpoint = new Vector3(-pos.x, pos.y + 1, pos.z + 3);
		endPoint = new Vector3(-pos.x, pos.y + 1, pos.z + 2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+1, pos.z+1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtNorthSideOfIronDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);

		Vector3 startpoint, endPoint;
		// Same north-side cast one cell higher, aimed at the upper door cell.
		startpoint = new Vector3(-pos.x, pos.y + 2, pos.z + 3);
		endPoint = new Vector3(-pos.x, pos.y + 2, pos.z + 2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+2, pos.z+1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}
	
	[Test] public void CheckPossibilityAttachTorchAtNorthSideOfOPenIronDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);

		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 1, pos.z + 3);
		endPoint = new Vector3(-pos.x, pos.y + 1, pos.z + 2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+1, pos.z+1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		// The return value is not asserted here; the next line checks the block's data instead.
		_map.PerformActionOnBlock(ray);
		// After the action the lower door cell must hold data 6 instead of 2. The second cast
		// below runs against this changed state.
		Assert.IsTrue(_map.GetBlockData(pos.x,pos.y+1,pos.z).Data==6);
		
		// perepare ray to open door
		startpoint = new Vector3(-pos.x-3, pos.y+1, pos.z);
		// The second ray runs from (-13,70,10) toward (-12,70,10), which is +x in world and
		// decreasing block x from 13. It expects collision at (11,70,10), beside the door.
		endPoint = new Vector3(-pos.x-2, pos.y+1, pos.z);
		
		ray = new Ray(startpoint, endPoint-startpoint);
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		expectedPoint = new Vector3i(pos.x+1, pos.y+1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		// The second action, on the door in its changed state, must also report true.
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtSouthSideOfIronDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y+1, pos.z).Data == 2);
		Vector3 startpoint, endPoint;
		// South-side cast at the iron door's lower cell, from z 7 toward z 8, expecting (10,70,9).
		startpoint = new Vector3(-pos.x, pos.y+1, pos.z-3);
		endPoint = new Vector3(-pos.x, pos.y+1, pos.z-2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+1, pos.z-1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtSouthSideOfIronDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y+1, pos.z).Data == 2);
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y+2, pos.z-3);
		endPoint = new Vector3(-pos.x, pos.y+2, pos.z-2);

		var ray = new Ray(startpoint, endPoint-startpoint);

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y+2, pos.z-1);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtEastSideOfIronDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);


		// East-side cast at the iron door, identical in numbers to the wooden door case.
		var ray = new Ray(new Vector3(-pos.x+2.091f, pos.y + 1.26f,pos.z-0.434f),new Vector3(-1f,0f,0f));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x-1, pos.y+1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
		
	}

	[Test] public void CheckPossibilityAttachTorchAtEastSideOfIronDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 2, pos.z).Data == 10);
		
		var ray = new Ray(new Vector3(-pos.x+2.091f, pos.y + 2.26f,pos.z-0.434f),new Vector3(-1f,0f,0f));

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x-1, pos.y+2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtWestSideOfIronDoorFirstBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);


		// West-side cast at the iron door, with the same start and expected cell (11,70,10) as the
		// wooden door.
		var ray = new Ray(new Vector3(-pos.x-1.911f, pos.y + 1.26f,pos.z-0.434f),new Vector3(1,0,0));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x+1, pos.y + 1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchAtWestSideOfIronDoorSecondBlock(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 2, pos.z).Data == 10);
		
		var ray = new Ray(new Vector3(-pos.x-1.911f, pos.y + 2.26f,pos.z-0.434f),new Vector3(1,0,0));

		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x+1, pos.y+2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchOverIronDoor(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildIronDoor();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;

		
		Assert.IsTrue(_map.GetBlockData(pos.x, pos.y + 1, pos.z).Data == 2);


		// Downward cast from y 73 onto the iron door top; the expected cell is (10,72,10).
		var ray = new Ray(new Vector3(-pos.x, pos.y + 4,pos.z-0.434f),new Vector3(0,-1,0));
		
		
		_map.GetPositions(ray,out collisionResult,out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 3, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		Assert.IsTrue(_map.PerformActionOnBlock(ray));
	}

	[Test] public void CheckPossibilityAttachTorchOverIce(){
			PrepareAreaForTestingMakeEmpty();
			// The ice builder leaves ice whose top cell is y+1, as the collision at y+2 below
			// shows.
			PrepareAreaForTestingBuildIce();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// The ray descends from y 72 to y 71 and stops on the ice at y 70, so (10,71,10) is
			// the collision cell.
			startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
			endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x, pos.y + 2, pos.z);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			// The torch stack goes into slot 0 and is made the current item, because UseItem
			// receives CurrentItem. Skipping the second line would pass whatever item was already
			// selected.
			_player.Inventory[0] = new ItemStack(Block.Torch,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			// A null block at the collision cell means the torch was not placed on the ice.
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	[Test] public void CheckPossibilityAttachTorchAtEastSideOfIce(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildIce();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// Start world x -7 is block x 7. The direction -x in world raises block x, so the ray
			// stops at the ice at x 10 and reports (9,70,10).
			startpoint = new Vector3(-pos.x + 3, pos.y + 1, pos.z);
			endPoint = new Vector3(-pos.x + 2, pos.y + 1, pos.z);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x - 1, pos.y + 1, pos.z);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(Block.Torch,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	[Test] public void CheckPossibilityAttachTorchAtWestSideOfIce(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildIce();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// -(pos.x+3) equals -pos.x-3, which is world -13, or block x 13. The ray moves toward
			// lower block x and reports (11,70,10).
			startpoint = new Vector3(-(pos.x + 3), pos.y + 1, pos.z);
			endPoint = new Vector3(-(pos.x + 2), pos.y + 1, pos.z);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x + 1, pos.y + 1, pos.z);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(Block.Torch,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	[Test] public void CheckPossibilityAttachTorchAtSouthSideOfIce(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildIce();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// South-side cast from z 7 to z 8 against the ice; the expected cell is (10,70,9).
			startpoint = new Vector3(-pos.x, pos.y + 1, pos.z - 3);
			endPoint = new Vector3(-pos.x, pos.y + 1, pos.z - 2);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z - 1);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(Block.Torch,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	[Test] public void CheckPossibilityAttachTorchAtNorthSideOfIce(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildIce();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// North-side cast from z 13 to z 12; the expected cell is (10,70,11).
			startpoint = new Vector3(-pos.x, pos.y + 1, pos.z + 3);
			endPoint = new Vector3(-pos.x, pos.y + 1, pos.z + 2);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z + 1);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(Block.Torch,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			// As in the other ice tests, the side cell must stay empty after UseItem.
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	//leave test 
	
	[Test] public void CheckPossibilityAttachTorchOverLeave(){
		PrepareAreaForTestingMakeEmpty();
		// The leaves, cactus and glass tests repeat the downward ice cast: collision at
		// (10,71,10), then an empty cell after using a torch.
		PrepareAreaForTestingBuildLeave();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;
  
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
		endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
		
		var ray = new Ray(startpoint, endPoint - startpoint);
		
		_map.GetPositions(ray, out collisionResult, out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		
		_player.Inventory[0] = new ItemStack(Block.Torch,64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	//cactus test
	
	[Test] public void CheckPossibilityAttachTorchOverCactus(){
		PrepareAreaForTestingMakeEmpty();
		// The cactus builder replaces the leaves; the ray and the expectations are unchanged.
		PrepareAreaForTestingBuildCactus();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;
  
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
		endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
		
		var ray = new Ray(startpoint, endPoint - startpoint);
		
		_map.GetPositions(ray, out collisionResult, out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		
		_player.Inventory[0] = new ItemStack(Block.Torch,64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	//glass test
	
	[Test] public void CheckPossibilityAttachTorchOverGlass(){
		PrepareAreaForTestingMakeEmpty();
		// The glass builder is used with the same downward torch cast.
		PrepareAreaForTestingBuildGlass();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;
  
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
		endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
		
		var ray = new Ray(startpoint, endPoint - startpoint);
		
		_map.GetPositions(ray, out collisionResult, out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		
		_player.Inventory[0] = new ItemStack(Block.Torch,64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
	//snow test
	
	[Test] public void CheckPossibilityAttachTorchOverSnow(){
		PrepareAreaForTestingMakeEmpty();
		// The snow case shares the ray of the ice test, but its final check differs.
		PrepareAreaForTestingBuildSnow();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;
  
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
		endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
		
		var ray = new Ray(startpoint, endPoint - startpoint);
		
		_map.GetPositions(ray, out collisionResult, out hitResult);
		
		var expectedPoint = new Vector3i(pos.x, pos.y + 2, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		
		_player.Inventory[0] = new ItemStack(Block.Torch,64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		// The torch is expected one cell below the collision cell, in the cell the descending ray
		// reaches next. So it takes the snow's own cell instead of landing above it.
		expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z);
		Assert.IsTrue(_map.GetBlock(expectedPoint).Id == Block.Torch);
	}
	
	[Test] public void CheckPossibilityAttachTorchHigherAndAsideFromSnow(){
		PrepareAreaForTestingMakeEmpty();
		PrepareAreaForTestingBuildSnow();
		
		var pos = new Vector3i(10,69,10);
		Vector3i? collisionResult, hitResult;
  
		// make torch fly from different place
		
		_map.SetBlockAndRecompute(new BlockData(2, 0, 1, 1),new Vector3i(pos.x, pos.y + 1, pos.z + 1), true);

		// The block set at (10,70,11) stands just north of the snow cell. The ray from z 7 heading
		// +z passes through (10,70,9) and is expected to report the snow cell (10,70,10) itself as
		// the collision, so it stops at that extra block.
		Vector3 startpoint, endPoint;
		startpoint = new Vector3(-pos.x, pos.y + 1, pos.z - 3);
		endPoint = new Vector3(-pos.x, pos.y + 1, pos.z - 2);

		var ray = new Ray(startpoint, endPoint - startpoint);
		
		_map.GetPositions(ray, out collisionResult, out hitResult);
		
		Vector3i expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z);
		
		Assert.AreEqual(collisionResult, expectedPoint);
		
		_player.Inventory[0] = new ItemStack(Block.Torch,64);
		_player.Inventory.CurrentItem = _player.Inventory[0];
		_map.UseItem(ray, _player.Inventory.CurrentItem);
		expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z);
		// The torch must again occupy the snow cell (10,70,10), this time when approached from the
		// side.
		Assert.IsTrue(_map.GetBlock(expectedPoint).Id == Block.Torch);
	}

	[Test] public void CheckPossibilityAttachFlowerOverDirt(){
			PrepareAreaForTestingMakeEmpty();
			// The dirt builder leaves dirt whose top cell is y, one lower than the ice and snow
			// tests, as the collision at y+1 shows.
			PrepareAreaForTestingBuildDirt();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			startpoint = new Vector3(-pos.x, pos.y + 3, pos.z);
			endPoint = new Vector3(-pos.x, pos.y + 2, pos.z);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			// The ray descends from y 72 and passes y 71, so it is expected to stop on the dirt at
			// y 69 and report (10,70,10).
			var expectedPoint = new Vector3i(pos.x, pos.y + 1, pos.z);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			// Stack of 64 of item 122, placed in slot 0 and selected, the same way as the torch
			// stacks.
			_player.Inventory[0] = new ItemStack(122,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			// Here the item must appear in the collision cell with Id 122, unlike the torch tests
			// that expect null.
			Assert.AreEqual(_map.GetBlock(expectedPoint).Id,122);
	}
	
		[Test] public void CheckPossibilityAttachFlowerAtNorthSideOfDirt(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildDirt();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// Horizontal cast at the dirt's own height, from z 13 toward z 12, reporting
			// (10,69,11) beside the dirt.
			startpoint = new Vector3(-pos.x, pos.y, pos.z + 3);
			endPoint = new Vector3(-pos.x, pos.y, pos.z + 2);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x, pos.y, pos.z + 1);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(122,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			// Null means item 122 was not placed against the side of the dirt.
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
	
			[Test] public void CheckPossibilityAttachFlowerUnderDirt(){
			PrepareAreaForTestingMakeEmpty();
			PrepareAreaForTestingBuildDirt();
			
			var pos = new Vector3i(10,69,10);
			Vector3i? collisionResult, hitResult;
	  
			Vector3 startpoint, endPoint;
			// The ray climbs from y 66 toward y 67, so it stops under the dirt at y 69 and reports
			// (10,68,10).
			startpoint = new Vector3(-pos.x, pos.y - 3, pos.z);
			endPoint = new Vector3(-pos.x, pos.y - 2, pos.z);
			
			var ray = new Ray(startpoint, endPoint - startpoint);
			
			_map.GetPositions(ray, out collisionResult, out hitResult);
			
			var expectedPoint = new Vector3i(pos.x, pos.y - 1, pos.z);
			
			Assert.AreEqual(collisionResult, expectedPoint);
		
			_player.Inventory[0] = new ItemStack(122,64);
			_player.Inventory.CurrentItem = _player.Inventory[0];
			_map.UseItem(ray, _player.Inventory.CurrentItem);
			// Item 122 must not be placed in the cell under the dirt either.
			Assert.IsTrue(_map.GetBlock(expectedPoint) == null);
	}
}
