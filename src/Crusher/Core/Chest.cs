namespace Crusher.Core
{
    /// <summary>A chest holding one refine; once opened it counts timeToOpen seconds down, then gives its item.</summary>
    public class Chest
    {
        public bool opened;
        public int timeToOpen = 300;
        public Item item;
        public string oreName;
        public int chestNumber;
    }
}
