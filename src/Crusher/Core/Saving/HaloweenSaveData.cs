/*
 * Serializable save record of Halloween event progress: pumpkins crushed, challenge, wheels.
 */
using System;

namespace Crusher.Core.Saving
{
    [Serializable]
    public class HaloweenSaveData
    {
        public double pumpkinCrushedAmount;
        public Boolean challangeClaimed;
        public int collectedWheelsNumber;
    }
}
