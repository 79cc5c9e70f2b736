using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The room between normal rooms: no enemies, only pedestals, each offering one of the run's next
/// treasures. Taking one opens its pedestal's door, which leads out (GameTreasureThinkState).
/// </summary>
public class TreasureRoom : Room
{
    [Space]
    [Header("Treasure Room Properties")]
    public List<TreasurePedastal> m_pedastals;

    public override void initialize()
    {
        base.initialize();

        // Every visit takes the next TREASURES_PER_ROOM treasures of the run, one per pedestal in
        // order; pedestals beyond them stay empty.
        List<string> treasures = m_gameController.getNextTreasures();
        for (int i = 0; i < m_pedastals.Count; i++)
        {
            m_pedastals[i].initialize();
            if (i < treasures.Count)
            {
                m_pedastals[i].setTreasure(treasures[i]);
            }
        }
    }
}
