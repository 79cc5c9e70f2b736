using System;
using System.Collections.Generic;
using AssemblyCSharp;
using GameDataEditor;

/// <summary>
/// Per-treasure progress (how often each was eaten), one state per treasure of the game data.
/// </summary>
[Serializable]
public class TreasureData
{
    public List<TreasureState> treasureStates;

    public TreasureData()
    {
        treasureStates = new List<TreasureState>();
    }

    /// <summary>
    /// Adds a state for each treasure that has none, so saved counts survive and newly added
    /// treasures appear.
    /// </summary>
    public void initialize()
    {
        List<GDETreasureData> treasures = GDEDataManager.GetAllItems<GDETreasureData>();
        for (int i = 0; i < treasures.Count; i++)
        {
            if (getTreasureState(treasures[i].Key) == null)
            {
                TreasureState state = new TreasureState();
                state.id = treasures[i].Key;
                treasureStates.Add(state);
            }
        }
    }

    /// <summary>
    /// Returns null when there is no state for the id.
    /// </summary>
    public TreasureState getTreasureState(string p_id)
    {
        return treasureStates.Find(x => x.id == p_id);
    }
}
