/*
 * Reads level progression records, loaded on first access and then kept, to answer two lookups:
 * the record for a level number and the level at which a flashlight is rewarded.
 */
using GameDataEditor;
using System.Collections.Generic;

public static class PlayerUtils
{
    private static List<GDELevelProgressionData> m_levelProgressData;
    public static List<GDELevelProgressionData> levelProgress
    {
        get
        {
            if(m_levelProgressData == null)
            {
                m_levelProgressData = GDEDataManager.GetAllItems<GDELevelProgressionData>();
            }

            return m_levelProgressData;
        }
    }

    public static GDELevelProgressionData getLevelProgressData(int p_level)
    {
        // Level 5 becomes the key "Level5"; a level with no record returns null.
        string levelProgressKey = string.Format("Level{0}", p_level);
        return levelProgress.Find(x => x.Key == levelProgressKey);
    }

    public static int getFlashlightUnlockLevel(string p_flashlightkey)
    {
        int level = 0;
        for(int i = 0; i < levelProgress.Count; ++i)
        {
            if(levelProgress[i].flashlightReward == p_flashlightkey)
            {
                // Removes every "Level" from the key and parses what remains, so "Level12" gives
                // 12. With several matches the last in list order wins, with none the result is 0,
                // and a remainder that is not a number throws FormatException.
                level = int.Parse(levelProgress[i].Key.Replace("Level", string.Empty));
            }
        }
        return level;
    }
}
