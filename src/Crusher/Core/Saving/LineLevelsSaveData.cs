/*
 * Serializable save record of line upgrade levels, one integer each.
 */
using System;

namespace Crusher.Core.Saving
{
    [Serializable]
    public class LineLevelsSaveData
    {
        public int speed;
        public int toothCount;
        public int toothSize;
        public int value;
    }
}
