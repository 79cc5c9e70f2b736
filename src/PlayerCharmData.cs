/*
 * Serializable charm progress: a cp counter and one CharmState per charm record. initialize adds
 * states only for charms missing from the list and keeps existing ones, so it can run after a save
 * is loaded without resetting progress or adding duplicates. getRandomCharm is a static roll over
 * all charm records.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;

[Serializable]
public class PlayerCharmData
{
    public int cp;
    public List<CharmState> charmStates;

    public PlayerCharmData()
    {
        cp = 3;
        charmStates = new List<CharmState>();
    }

    public void initialize()
    {
        List<GDECharmData> charmData = GDEDataManager.GetAllItems<GDECharmData>();

        for (int i = 0; i < charmData.Count; ++i)
        {
            CharmState state = getCharmState(charmData[i].Key);
            if (state == null)
            {
                state = new CharmState();
                state.setId(charmData[i].Key);
                charmStates.Add(state);
            }
        }
    }

    public CharmState getCharmState(string p_key)
    {
        // Returns the first state with that id, or null if there is none.
        return charmStates.Find(x => x.id == p_key);
    }

    public static GDECharmData getRandomCharm()
    {
        GDECharmData charm = null;
        List<GDECharmData> charmList = GDEDataManager.GetAllItems<GDECharmData>();

        int charmChance = UnityEngine.Random.Range(0, 100);
        if (charmChance < GameSettings.PERCENT_CHANCE_DROP_FLAME)
        {
            // Picks uniformly among charms whose rarity is exactly "COMMON", or "RARE" on the
            // other branch; charms of any other rarity are never returned. If the filtered list is
            // empty, Random.Range(0, 0) returns 0 and the indexer throws.
            charmList = charmList.FindAll(x => x.rarity.Equals("COMMON"));
            charm = charmList[UnityEngine.Random.Range(0, charmList.Count)];
        }
        else
        {
            charmList = charmList.FindAll(x => x.rarity.Equals("RARE"));
            charm = charmList[UnityEngine.Random.Range(0, charmList.Count)];
        }

        return charm;
    }
}
