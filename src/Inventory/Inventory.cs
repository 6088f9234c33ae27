namespace Assets.Scripts.Inventory
{
    /// <summary>
    /// The player's 36 slots and the stack in use. An empty slot is null.
    /// </summary>
    public class Inventory
    {
        public const int Size = 36;

        private readonly ItemSet _itemSet;

        public readonly ItemStack[] Contents = new ItemStack[Size];

        public ItemStack CurrentItem;

        public Inventory(ItemSet itemSet)
        {
            _itemSet = itemSet;
        }

        public ItemStack this[int slot]
        {
            get { return Contents[slot]; }
            set { Contents[slot] = value; }
        }

        private int MaxStackSize(int id)
        {
            return _itemSet.GetItem(id).MaxStackSize;
        }

        /// <summary>
        /// Room for the stack: what stacks of the same item lack of the item's limit, and the
        /// empty slots.
        /// </summary>
        public bool CanPutToInventory(ItemStack stack)
        {
            int max = MaxStackSize(stack.Id);
            int room = 0;
            foreach (ItemStack slot in Contents)
            {
                if (slot == null)
                {
                    room += max;
                }
                else if (slot.Id == stack.Id)
                {
                    room += max - slot.StackSize;
                }
            }
            return room >= stack.StackSize;
        }

        /// <summary>
        /// Tops up the stacks of the same item to the item's limit, then fills the first empty
        /// slots; what finds no room is left out.
        /// </summary>
        public void AddItemStackToInventory(ItemStack stack)
        {
            int max = MaxStackSize(stack.Id);
            int left = stack.StackSize;
            foreach (ItemStack slot in Contents)
            {
                if (slot != null && slot.Id == stack.Id && slot.StackSize < max && left > 0)
                {
                    int moved = System.Math.Min(max - slot.StackSize, left);
                    slot.StackSize += moved;
                    left -= moved;
                }
            }
            for (var i = 0; i < Size && left > 0; i++)
            {
                if (Contents[i] == null)
                {
                    Contents[i] = new ItemStack(stack.Id, System.Math.Min(max, left));
                    left -= Contents[i].StackSize;
                }
            }
        }

        public bool RemoveItemStackFromInventory(ItemStack stack)
        {
            int slot = System.Array.IndexOf(Contents, stack);
            if (stack == null || slot < 0)
            {
                return false;
            }
            Contents[slot] = null;
            return true;
        }

        public bool HasItemStack(ItemStack stack)
        {
            return System.Array.IndexOf(Contents, stack) >= 0;
        }

        public void Clear()
        {
            System.Array.Clear(Contents, 0, Size);
        }
    }
}
