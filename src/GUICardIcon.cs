/*
 * Shows a card picture on the UISprite of the same object, picked by atlas and sprite name, with a
 * default atlas and sprite to fall back on. SetAtlasAndSprite reuses the assigned atlas when the
 * name matches currentAtlas and otherwise loads it through AtlasResources. A missing atlas or
 * sprite gives either the default card or a hidden sprite, depending on doFallback. Most public
 * methods call Start first, so they work before Unity has started the component.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class GUICardIcon : MonoBehaviour 
{
	UISprite card;
 	/// <summary>
 	/// Makes Start run only once; public methods call it themselves because they may run before
 	/// Unity's Start.
 	/// </summary>
 	bool isStarted;
	/// <summary>
	/// Name of the atlas fetched through AtlasResources; it is null while the default atlas is
	/// used, so the next named atlas is always looked up again.
	/// </summary>
	private string currentAtlas;
	
 	public GUICardIcon()
    {
    }

	void Start() 
	{
		if ( isStarted )
		{
			return;
		}
		isStarted = true;
		
		card = gameObject.GetComponentEx<UISprite >();
		// Starts hidden, and setting a sprite does not show it; callers call SetVisible
		// themselves.
		SetVisible(false);
	}

	void OnDisable()
	{
		
	}



    public void SetVisible(bool visible)
	{
		Start();
		
        card.SetActiveEx(visible);
	}
	
	public void SetNullCard()
	{
		Start();
		currentAtlas = null;
        card.SetSpriteAtlasEx(GUICardDefaultAtlas.DefaultAtlas);
        card.SetSpriteNameEx(Dravonix.Config.cardconst.default_sprite);
	}
	
	public string CurrentAtlas()
	{
		return currentAtlas;
	}
	
    public void SetAtlasAndSprite(string atlasName, string spriteName,bool needZoom=false,bool doFallback = true, Action<bool> onLoad = null)
    {
        Start();
        // A null or default atlas name puts the given sprite name on the default atlas and clears
        // currentAtlas; onLoad is not called on this path.
        if (null == atlasName || Dravonix.Config.cardconst.default_atlas_name == atlasName)
        {
            currentAtlas = null;
            card.SetSpriteAtlasEx(GUICardDefaultAtlas.DefaultAtlas);
            card.SetSpriteNameEx(spriteName);
			ResetCardSpriteLocalScale(needZoom);
            return;
        }
        if (null == spriteName)
        {
            if (doFallback)
            {
                SetNullCard();
				ResetCardSpriteLocalScale(needZoom);
            }
            else
            {
                SetVisible(false);
                return;
            }
        }

        // The same atlas is already on the sprite, so only the sprite name is looked up and
        // nothing is loaded.
        if (currentAtlas == atlasName && card.atlas!=null)
        {
			var atlas = card.atlas;
			if(atlas.GetSprite(spriteName) != null)
			{
				card.SetSpriteNameEx(spriteName);
				ResetCardSpriteLocalScale(needZoom);
                if (null != onLoad)
                {
                    onLoad(false);
                }
			}else
			{
				LogMan.Warning("Cannot find icon \""+ atlasName +"\"/\"" + spriteName +"\"");
				if (doFallback)
				{
					SetNullCard();
					ResetCardSpriteLocalScale(needZoom);
				}
				else
				{
					SetVisible(false);
				}
			}

        }
        else
        {
            // currentAtlas becomes atlasName only when both the atlas and the sprite are found.
            UIAtlas atlas = AtlasResources.Instance.LoadOrGetAtlas(atlasName);
            if (null != atlas && null!=atlas.GetSprite(spriteName))
            {
                currentAtlas = atlasName;
                card.SetSpriteAtlasEx(atlas);
                card.SetSpriteNameEx(spriteName);
                ResetCardSpriteLocalScale(needZoom);
                if (null != onLoad)
                {
                    onLoad(false);
                }
            }
            else
            {
                if (doFallback)
                {
                    SetNullCard();
                    ResetCardSpriteLocalScale(needZoom);
                }
                else
                {
                    SetVisible(false);
                }
                LogMan.Warning("Cannot find icon '{0}/{1}'", atlasName, spriteName);
            }
        }
    }

    /// <summary>
    /// Splits a combined atlas-and-sprite string with AtlasPath. A null, empty or default string
    /// shows the default card without calling onLoad or resetting the scale.
    /// </summary>
    public void SetAtlasAndSprite(string atlasAndSprite, bool needZoom = false, Action<bool> onLoad = null)
    {
        Start();
        if (string.IsNullOrEmpty(atlasAndSprite) || Dravonix.Config.cardconst.default_atlas_and_sprite == atlasAndSprite)
        {
            SetNullCard();
        }
        else
        {
            SetAtlasAndSprite(AtlasPath.GetAtlas(atlasAndSprite), AtlasPath.GetSprite(atlasAndSprite), needZoom,true,onLoad);
        }
    }
	public void SetColor(Color c)
	{
		card.SetColorEx(c);
	}
	
	public void SetAlpha(float f)
	{
		card.SetAlphaEx(f);
	}
    
    /// <summary>
    /// With needZoom, a sprite smaller than the configured size C in both width and height is
    /// scaled to its own outer size. For example, C 100 with an 80x60 sprite gives scale 80,60,1,
    /// while any larger side gives C,C,1. Without needZoom the scale is left as it is.
    /// </summary>
    void ResetCardSpriteLocalScale(bool needZoom = false)
    {
        if (null == card)
        {
            return;
        }

        var uiAtlasSprite = card.GetAtlasSprite();

        var cardIconPerfabPiccardLocalScale = Config.cardconst.default_cardicon_perfab_piccard_localscale;
        if (uiAtlasSprite != null && needZoom && cardIconPerfabPiccardLocalScale > uiAtlasSprite.outer.width &&
            cardIconPerfabPiccardLocalScale > uiAtlasSprite.outer.height)
        {
            card.transform.localScale = new Vector3(uiAtlasSprite.outer.width, uiAtlasSprite.outer.height, 1.0f);
        }
        else
        {
            if (needZoom)
            {
                card.transform.localScale = new Vector3(cardIconPerfabPiccardLocalScale, cardIconPerfabPiccardLocalScale, 1.0f);
            }
        }
    } 
}
