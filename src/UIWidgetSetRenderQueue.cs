/*
 * Gives each listed widget a copy of its material with the chosen render queue, repeated every
 * updateInterval seconds so that materials swapped in later also get copies. The dictionary maps
 * both the original and its copy to the copy, and OnDestroy destroys every copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetSetRenderQueue : MonoBehaviour
{
    public UIWidget[] widgets;
    public int renderQueue;
    public float updateInterval = 1.0f;
    private readonly Dictionary<Material, Material> materials = new Dictionary<Material, Material>();
    private float lastUpdate;

    void Start()
    {
        UpdateMaterials();
    }

    void Update()
    {
        if (Time.time - lastUpdate > updateInterval)
        {
            UpdateMaterials();
            lastUpdate = Time.time;
        }
    }

    void UpdateMaterials()
    {
        foreach (var item in widgets)
        {
            var oldmat = item.material;
            if (materials.ContainsKey(oldmat))
            {
                item.material = materials[oldmat];
            }
            else
            {
                var mat = new Material(oldmat);
                mat.renderQueue = renderQueue;
                item.material = mat;
                materials[oldmat] = mat;
                // Lets a widget that already holds the copy map to itself instead of being copied
                // again.
                materials[mat] = mat;
            }
        }
    }

    void OnDestroy()
    {
        foreach (var item in materials)
        {
            if (item.Value != null)
            {
                Object.Destroy(item.Value);
            }
        }
        materials.Clear();
    }
}
