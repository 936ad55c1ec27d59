/*
 * On Start, scales this object so its x and y match the current level's symbol size. When
 * useSpriteSize is set, the attached sprite's size in its atlas is used instead. Either size can
 * be multiplied by the level's symbol scale, and the z scale stays 1.
 */
using UnityEngine;

public class ScaleToSymbolDimensions : MonoBehaviour 
{
    public bool includeSymbolScale = false;
    public bool useSpriteSize = false;

    private UISprite sprite = null;
    private UISprite Sprite
    {
        get
        {
            // The component is looked up once and cached. Width and Height read this property
            // before using the field, which fills the field for SpriteSizeX/Y.
            if (sprite == null)
            {
                sprite = GetComponent<UISprite>();
            }
            return sprite;
        }
    }

    void Start()
    {
        transform.localScale = new Vector3(Width(), Height(), 1);
    }

    float Width()
    {
        // Falls back to the level's symbol size when there is no UISprite, no atlas, or
        // useSpriteSize is off.
        if (Sprite != null && sprite.atlas != null && useSpriteSize)
        {
            if (includeSymbolScale)
            {
                return (SpriteSizeX() * LevelManager.CurrentLevel.symbolScale);                
            }
            return (SpriteSizeX());
        }
        else
        {
            if (includeSymbolScale)
            {
                return (LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale);
            }
            return (LevelManager.CurrentLevel.symbolWidth);            
        }
    }

    float Height()
    {
        if (Sprite != null && sprite.atlas != null && useSpriteSize)
        {
            if (includeSymbolScale)
            {
                return (SpriteSizeY() * LevelManager.CurrentLevel.symbolScale);
            }
            return (SpriteSizeY());
        }
        else
        {
            if (includeSymbolScale)
            {
                return (LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.symbolScale);
            }
            return (LevelManager.CurrentLevel.symbolHeight);
        }
    }

    int SpriteSizeX()
    {
        UIAtlas.Sprite s = sprite.atlas.GetSprite(sprite.spriteName);
        // A sprite name missing from the atlas falls back to the level's symbol width.
        if (s == null)
            return LevelManager.CurrentLevel.symbolWidth;

        // The outer width is made positive and rounded to a whole number, so -63.6 becomes 64.
        return Mathf.RoundToInt(Mathf.Abs(sprite.atlas.GetSprite(sprite.spriteName).outer.width));
    }

    int SpriteSizeY()
    {
        UIAtlas.Sprite s = sprite.atlas.GetSprite(sprite.spriteName);
        if (s == null)
            return LevelManager.CurrentLevel.symbolHeight;

        return Mathf.RoundToInt(Mathf.Abs(sprite.atlas.GetSprite(sprite.spriteName).outer.height));
    }
}
