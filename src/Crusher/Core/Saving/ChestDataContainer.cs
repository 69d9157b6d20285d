/*
 * Serializable save records for chests: a container holding the list of per-chest states plus a
 * running count of collected chests.
 */
using System;
using System.Collections.Generic;

namespace Crusher.Core.Saving
{
    [Serializable]
    public class ChestsDataContainer
    {
        public List<ChestsSaveData> chestsSaveData;
        public int collectedChestsCount;
    }

    [Serializable]
    public class ChestsSaveData
    {
        public int timeToOpen;
        public bool alreadyOpened;
        public string itemName;
        public string oreName;
        public int chestNumber;
        
    }
}
