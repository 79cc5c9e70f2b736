using System;

namespace AssemblyCSharp
{
    /// <summary>
    /// Saved progress of one treasure. In AssemblyCSharp, which its users import.
    /// </summary>
    [Serializable]
    public class TreasureState
    {
        public string id;
        public int eatenCount;

        public TreasureState()
        {
            id = String.Empty;
            eatenCount = 0;
        }
    }
}
