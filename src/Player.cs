using Assets.Scripts.Inventory;
using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;

public class Player : Entity
{
    public Inventory Inventory { get; private set; }

    /// <summary>
    /// Where the player faces; blocks it places are turned by it.
    /// </summary>
    public Quaternion Rotation = Quaternion.identity;

    public float Strafing { get; private set; }

    public float Forward { get; private set; }

    /// <summary>
    /// The map's player is the local one, which wakes as the scene starts.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Map.Player = this;
    }

    /// <summary>
    /// Gives the player its inventory: the slots and current item given, or else those kept in
    /// the save through its level.
    /// </summary>
    public void InitInventory(ItemStack[] contents = null, ItemStack currentItem = null, Level level = null)
    {
        Inventory = new Inventory(Map.ItemSet);
        level = level ?? FileProcessor.Instance.Level;
        if (contents != null)
        {
            contents.CopyTo(Inventory.Contents, 0);
            Inventory.CurrentItem = currentItem;
        }
        else if ((object)level != null)
        {
            // The level of the scene before this one reads the same save, destroyed or not.
            level.LoadInventory(Inventory);
        }
    }

    public virtual void SetStrafingAndForward(float strafing, float forward)
    {
        Strafing = strafing;
        Forward = forward;
    }

    private void OnDestroy()
    {
        if (Inventory != null && FileProcessor.Instance.Level != null)
        {
            FileProcessor.Instance.Level.SaveInventory(Inventory);
        }
    }
}
