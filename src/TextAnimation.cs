using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Dialogue text that types itself out one character at a time. Texts may carry animation tags
/// such as &lt;anim=jitterY&gt;...&lt;/anim&gt;; they only move the letters on screen, so they are
/// taken out before the text reaches the label, while other rich-text tags are kept whole.
/// </summary>
public class TextAnimation : ViewComponent
{
    public const float DEFAULT_CHARACTER_DELAY = 0.03f;

    private static readonly Regex ANIMATION_TAG = new Regex("</?anim(=[^>]*)?>");

    public TextMeshProUGUI m_label;
    public float m_characterDelay = DEFAULT_CHARACTER_DELAY;

    private string m_text = string.Empty;
    private int m_visibleCharacters;
    private int m_totalCharacters;
    private float m_delay;
    private float m_timer;

    private bool typing
    {
        get { return m_visibleCharacters < m_totalCharacters; }
    }

    /// <summary>
    /// Sets the text; p_showAll shows it whole at once, otherwise it is typed out at the default
    /// speed.
    /// </summary>
    public void SetText(string p_text, bool p_showAll)
    {
        if (p_showAll)
        {
            setText(p_text, m_characterDelay);
            m_visibleCharacters = m_totalCharacters;
            refresh();
        }
        else
        {
            TypeText(p_text, -1f);
        }
    }

    /// <summary>
    /// Types the text out with p_characterDelay seconds per character; a negative delay uses the
    /// default one.
    /// </summary>
    public void TypeText(string p_text, float p_characterDelay)
    {
        setText(p_text, p_characterDelay < 0f ? m_characterDelay : p_characterDelay);
        m_visibleCharacters = 0;
        refresh();
    }

    private void Update()
    {
        if (!typing)
        {
            return;
        }

        m_timer += Time.deltaTime;
        while (m_timer >= m_delay && typing)
        {
            m_timer -= m_delay;
            m_visibleCharacters++;
        }
        refresh();
    }

    private void setText(string p_text, float p_delay)
    {
        m_text = ANIMATION_TAG.Replace(p_text ?? string.Empty, string.Empty);
        m_totalCharacters = countVisible(m_text);
        m_delay = p_delay;
        m_timer = 0f;
    }

    private void refresh()
    {
        m_label.text = visiblePart(m_text, m_visibleCharacters);
    }

    /// <summary>
    /// Characters outside tags; a tag is everything from '&lt;' to the next '&gt;'.
    /// </summary>
    private static int countVisible(string p_text)
    {
        int count = 0;
        bool inTag = false;
        for (int i = 0; i < p_text.Length; i++)
        {
            if (p_text[i] == '<')
            {
                inTag = true;
            }
            else if (p_text[i] == '>' && inTag)
            {
                inTag = false;
            }
            else if (!inTag)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The start of the text holding p_count visible characters; tags are never cut in half.
    /// </summary>
    private static string visiblePart(string p_text, int p_count)
    {
        StringBuilder part = new StringBuilder();
        int count = 0;
        bool inTag = false;
        for (int i = 0; i < p_text.Length; i++)
        {
            char c = p_text[i];
            if (c == '<')
            {
                inTag = true;
            }

            if (!inTag)
            {
                if (count >= p_count)
                {
                    break;
                }
                count++;
            }

            part.Append(c);

            if (c == '>' && inTag)
            {
                inTag = false;
            }
        }
        return part.ToString();
    }
}
