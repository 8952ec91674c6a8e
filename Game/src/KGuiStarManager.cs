/*
 * Fills a row of star sprites from a rating: whole stars first, then one half star for any
 * fractional part, then empty stars. For 3.5 with five sprites, indexes 0 to 2 are full, 3 is half
 * and 4 is empty.
 */
using UnityEngine;

public class KGuiStarManager : MonoBehaviour
{
    public string m_fullStarSpriteName;
    public string m_halfStarSpriteName;
    public string m_emptyStarSpriteName;

    public UISprite[] m_starSprites;

    public void ShowStar(float _value)
    {
        int start = (int)_value;
        for (int i = 0; i != start; ++i)
        {
            m_starSprites[i].spriteName = m_fullStarSpriteName;
        }
        float rest = _value - start;
        // The value must not exceed the sprite count, and a fractional part needs room for one
        // more sprite; otherwise indexing goes past the array, as 4.2 with four sprites would.
        if (rest > 0.0f)
        {
            m_starSprites[start].spriteName = m_halfStarSpriteName;
            ++start;
        }
        for (; start < m_starSprites.Length; ++start)
        {
            m_starSprites[start].spriteName = m_emptyStarSpriteName;
        }
    }
}
