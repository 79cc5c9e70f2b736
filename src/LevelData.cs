/*
 * Serializable player level and xp; xp counts from 0 within each level because levelUp resets it.
 */
using GameDataEditor;
using System;

[Serializable]
public class LevelData
{
    public const int BASE_LEVEL_UP_AMOUNT = 200;
    public const float LEVEL_UP_EXPONENT = 1.5f;

    public int level;
    public int xp;

    public LevelData()
    {
        level = 1;
        xp = 0;
    }

    public int getXpNeededForLevel(int p_level)
    {
        // Computes floor(200·(p_level+1)^1.5 − 200·p_level). Level 1 gives floor(565.69 − 200) =
        // 365 and level 2 gives floor(1039.23 − 400) = 639.
        return UnityEngine.Mathf.FloorToInt((BASE_LEVEL_UP_AMOUNT * UnityEngine.Mathf.Pow(p_level + 1, LEVEL_UP_EXPONENT) - BASE_LEVEL_UP_AMOUNT * p_level));
    }

    public void levelUp()
    {
        level++;
        xp = 0;
    }
}
