using System;
using UnityEngine;

/// <summary>
/// Bitmap font: the glyph sprites of a set of characters, m_sprites[i] drawing m_characters[i].
/// </summary>
public class UISpriteFont : MonoBehaviour
{
    public string m_characters;
    public Sprite[] m_sprites;
    /// <summary>
    /// Drawn for characters the font has no glyph for.
    /// </summary>
    public Sprite m_missingSprite;

    public Sprite GetSprite(string p_character)
    {
        int index = string.IsNullOrEmpty(p_character) ? -1 : m_characters.IndexOf(p_character, StringComparison.Ordinal);

        if (index < 0 || index >= m_sprites.Length)
        {
            return m_missingSprite;
        }
        return m_sprites[index];
    }
}
