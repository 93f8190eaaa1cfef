/// <summary>
/// A UITexture whose texture AssetInjection loads from a bundle (AssetInjectionItem.UITextureExTexture)
/// and sets through mainTexture.
/// </summary>
public class UITextureEx : UITexture
{
}
