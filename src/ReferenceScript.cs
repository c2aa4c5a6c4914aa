using UnityEngine;

/// <summary>
/// The one sprite source of the menus (tag "Referrer").
/// </summary>
public class ReferenceScript : MonoBehaviour
{
    public Sprite[] sprites;

    public Sprite GetSprite(string spriteName)
    {
        foreach (Sprite sprite in sprites)
        {
            if (sprite.name.Equals(spriteName))
            {
                return sprite;
            }
        }
        return null;
    }
}
