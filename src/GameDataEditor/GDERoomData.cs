using System.Collections.Generic;

namespace GameDataEditor
{
    /// <summary>
    /// One item of the "Room" schema of the game data (gde_data), read-only.
    /// </summary>
    public class GDERoomData : IGDEData
    {
        public GDERoomData()
        {
        }

        public GDERoomData(string key) : base(key)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
        }
    }
}
