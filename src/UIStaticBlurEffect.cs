/*
 * Renders the input camera once into the output texture at sampleRatio of its screen rect, blurs
 * the image, and writes the result back into output. Start turns the component and its object off
 * when image effects or the shader are unsupported. The first Update calls UpdateTexture, which
 * can be called again later to re-render. The blit material is made lazily from blurShader and
 * destroyed on disable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIStaticBlurEffect : MonoBehaviour
{
    #region Fields

    public Camera input;
    public RenderTexture output;
    public Shader blurShader;

    private Material m_Material;

    public float sampleRatio = 0.5f;

    public int iterations = 3;

    public float blurSpread = 0.6f;
    #endregion

    #region Properties
    private bool firstUpdate = true;

    /// <summary>
    /// Created on first use; DontSave keeps it out of saved scenes. OnDisable destroys it, and the
    /// next access then makes a new one.
    /// </summary>
    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(blurShader);
                m_Material.hideFlags = HideFlags.DontSave;
            }
            return m_Material;
        }
    }

    #endregion

    #region method

    #region Events
    protected void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            gameObject.SetActive(false);
            enabled = false;
            UnityEngine.Debug.LogWarning("Image Effect is not supported");
            return;
        }

        if (!blurShader || !material.shader.isSupported)
        {
            UnityEngine.Debug.LogWarning("Blur Effect is not supported");
            enabled = false;
            gameObject.SetActive(false);
        }
    }

    protected void Update()
    {
        if (firstUpdate)
        {
            firstUpdate = false;
            UpdateTexture();
        }

    }

    public void UpdateTexture()
    {
        RenderImage();
    }
    #endregion

    protected void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }
    
    public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration)
    {
        // The tap offset widens with each pass: with blurSpread 0.6, passes 0, 1 and 2 use 0.5,
        // 1.1 and 1.7.
        float off = 0.5f + iteration * blurSpread;
        Graphics.BlitMultiTap(source, dest, material,
                       new Vector2(-off, -off),
                       new Vector2(-off, off),
                       new Vector2(off, off),
                       new Vector2(off, -off)
                       );
    }

    void DownSample4x(RenderTexture source, RenderTexture dest)
    {
        float off = 1.0f;
        Graphics.BlitMultiTap(source, dest, material,
                              new Vector2(-off, -off),
                              new Vector2(-off, off),
                              new Vector2(off, off),
                              new Vector2(off, -off));
    }
    
    void RenderImage()
    {
        UnityEngine.Debug.Log("Render blur texture");
        var tw = (int)(Screen.width * input.rect.width * sampleRatio);
        var th = (int)(Screen.height * input.rect.height * sampleRatio);
        if(tw < 1) tw = 1;
        if(th < 1) th = 1;
        // The texture is rebuilt only when it is missing or its size differs. For example, a
        // full-screen input at 1920 by 1080 with ratio 0.5 needs 960 by 540.
        if(!output.IsCreated() || output.width != tw || output.height != th)
        {
            output.Release();
            output.width = tw;
            output.height = th;
            output.Create();
        }

        // The active render target and the camera's target are saved and restored so that
        // rendering into output leaves other rendering unchanged.
        var previous = RenderTexture.active;
        var oldTexture = input.targetTexture;
        output.DiscardContents();
        input.targetTexture = output;
        RenderTexture.active = output;
        input.Render();
        RenderTexture.active = previous;
        input.targetTexture = oldTexture;

        var temp1 = RenderTexture.GetTemporary(tw / 4, th / 4, 0);
        var temp2 = RenderTexture.GetTemporary(tw / 4, th / 4, 0);
        DownSample4x(output, temp1);

        // oddEven records which temporary texture holds the latest result. With 3 iterations the
        // passes go temp1 to temp2, back to temp1, then to temp2, so temp2 is copied out; with 0
        // iterations the downsample in temp1 is used.
        bool oddEven = true;
        // Apply iterative blur (if any).
        for (int i = 0; i < iterations; i++)
        {
            if (oddEven)
                FourTapCone(temp1, temp2, i);
            else
                FourTapCone(temp2, temp1, i);
            oddEven = !oddEven;
        }

        // Write final result to the output texture.
        if (oddEven)
            Graphics.Blit(temp1, output);
        else
            Graphics.Blit(temp2, output);

        RenderTexture.ReleaseTemporary(temp1);
        RenderTexture.ReleaseTemporary(temp2);
    }
    #endregion
}
