/*
 * On Start replaces the scene's lightmaps with one entry built from the far and near textures;
 * OnDestroy sets an empty lightmap array.
 */
using UnityEngine;

public class Lightmap : MonoBehaviour
{
    public Texture2D textureFar;
    public Texture2D textureNear;

    private void Start()
    {
        LightmapData lightmapData = new LightmapData();
        lightmapData.lightmapFar = textureFar;
        lightmapData.lightmapNear = textureNear;

        LightmapSettings.lightmaps = new LightmapData[] { lightmapData };
    }

    private void OnDestroy()
    {
        LightmapSettings.lightmaps = new LightmapData[0];
    }
}
