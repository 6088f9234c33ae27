/*
 * Saves an inventory to the level file as pairs of 32-bit integers (id, then count): one pair per
 * slot in order, and a last pair for the current item. It reads them back in the same order.
 * LoadInventory reads exactly Inventory.Size slot pairs, so a file lines up only when Contents
 * held that many.
 */
using System.IO;
using Assets.Scripts.Inventory;
using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;

/// <summary>
/// The save's level file: the player's inventory, each slot and then the current item, as an id
/// and a count (-1 for none).
/// </summary>
public class Level : MonoBehaviour
{
    public void SaveInventory(Inventory inventory)
    {
        using (var writer = new BinaryWriter(File.Create(FileProcessor.LevelPath)))
        {
            foreach (ItemStack stack in inventory.Contents)
            {
                WriteStack(writer, stack);
            }
            WriteStack(writer, inventory.CurrentItem);
        }
    }

    public void LoadInventory(Inventory inventory)
    {
        // With no level file, the inventory keeps its current contents.
        if (!File.Exists(FileProcessor.LevelPath))
        {
            return;
        }
        using (var reader = new BinaryReader(File.OpenRead(FileProcessor.LevelPath)))
        {
            for (var i = 0; i < Inventory.Size; i++)
            {
                inventory[i] = ReadStack(reader);
            }
            inventory.CurrentItem = ReadStack(reader);
        }
    }

    private static void WriteStack(BinaryWriter writer, ItemStack stack)
    {
        // An empty slot is written as id -1 with count 0, and ReadStack turns it back into null.
        writer.Write(stack == null ? -1 : stack.Id);
        writer.Write(stack == null ? 0 : stack.StackSize);
    }

    private static ItemStack ReadStack(BinaryReader reader)
    {
        int id = reader.ReadInt32();
        int count = reader.ReadInt32();
        return id < 0 ? null : new ItemStack(id, count);
    }
}
