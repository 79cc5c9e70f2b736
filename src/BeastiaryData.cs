/*
 * Keeps one saved record per bestiary entry, holding defeat counts, a timesKilledMolli count and a
 * seen flag. initialize reads every bestiary item from the game data manager and looks up each key
 * with getBeastiaryState. It adds a fresh record only when that lookup returns null, so loaded
 * counts are kept and repeated calls add no duplicates.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;

[Serializable]
public class BeastiaryData {
    public List<BeastiaryState> beastiaryStates;

    public BeastiaryData() {
        beastiaryStates = new List<BeastiaryState>();
    }

    public void initialize() {
        List<GDEBestiaryData> bestiaryData = GDEDataManager.GetAllItems<GDEBestiaryData>();
        for(int i = 0 ; i < bestiaryData.Count ; i++) {
            BeastiaryState beastiaryState = getBeastiaryState(bestiaryData[i].Key);
            if(beastiaryState == null) {
                beastiaryState = new BeastiaryState();
                beastiaryState.id = bestiaryData[i].Key;
                beastiaryStates.Add(beastiaryState);

                // Only records created here for these three ids start as seen; an existing record
                // keeps the seen value it was loaded with.
                if(beastiaryState.id.Equals("ghost") || beastiaryState.id.Equals("greenSlime") || beastiaryState.id.Equals("skeleton")) {
                    beastiaryState.seen = true;
                }
            }
        }
    }

    public BeastiaryState getBeastiaryState(string p_id) {
        // Linear search by exact id that returns null when nothing matches, which initialize uses
        // to spot entries with no record yet.
        return beastiaryStates.Find(x => x.id == p_id);
    }
}

[Serializable]
public class BeastiaryState {
    public string id;
    public int defeatedCount;
    public int timesKilledMolli;
    public bool seen;

    public BeastiaryState() {
        id = String.Empty;
        defeatedCount = 0;
        timesKilledMolli = 0;
        seen = false;
    }

    public bool isBoss() {
        return id.Equals("ghostKing") || id.Equals("fireSpirit") || id.Equals("necroWitch") || id.Equals("phantomWorm") || id.Equals("jackOMage") || id.Equals("phantomKing");
    }

    public bool isKillable() {
        return !(id.Equals("pumpkinBomb") || id.Equals("necroWisp"));
    }
}
