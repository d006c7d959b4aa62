/*
 * Runs a texture through a list of post-processing items read from an asset, then draws the result
 * with the ALPHAPOST material. With one item it draws directly. With more, each item renders into
 * one of two render textures in turn, and the last output is drawn onto the caller's render
 * target.
 */
using UnityEngine;

public class Effect
{
    public string identifier;

    public Material outputMaterial;
    
    public EffectItem[] items;

    public EffectItem CreateItem(string name)
    {
        switch (name)
        {
            case "COLOR FILTER":
                return new EffectItem_ColorFilter(this);
            case "GRAYSCALE":
                return new EffectItem_Grayscale(this);
        }
        return null;
    }

    public void SetupEffect(Asset asset)
    {
        // A count of 0 leaves items null, so GetItemCount returns 0 and the texture is
        // drawn through outputMaterial as it is.
        int size = asset.ReadDataInt16();

        outputMaterial = new Material(G.gameReference.GetShader(SHADER.ALPHAPOST));
        outputMaterial.color = new Color(1, 1, 1, 1);

        if (size == 0)
        {
            return;
        }

        items = new EffectItem[size];

        // The stream alternates each item's name with its own data, which that item's
        // SetupEffect reads.
        for (int i = 0; i < size; i++)
        {
            items[i] = CreateItem(asset.ReadDataString());
            items[i].SetupEffect(asset);
        }
    }

    public void Release()
    {
        G.objectDestroyImmediate(outputMaterial);
        outputMaterial = null;

        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Each item gets cleanMemory before it is dropped.
                items[i].cleanMemory();
                items[i] = null;
            }
            items = null;
        }
    }

    public void Reset()
    {
        if (items != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Reset();
            }
        }
    }

    public int GetItemCount()
    {
        return (items == null ? 0 : items.Length);
    }

    public void Read()
    {
    }

    public void Unload()
    {
    }

    public void Draw(Texture texture, Rectangle rc, bool isSprite)
    {
        if (GetItemCount() == 0)
        {
            DrawMaterial(texture, rc, false, -1);
        }
        else if (GetItemCount() == 1)
        {
            items[0].Draw(texture, rc, isSprite);
        }
        else
        {
            // With three items: item 0 draws the source into target 0, item 1 draws target 0 into
            // target 1, and item 2 draws target 1 into target 0. Target 0 is then drawn to the
            // restored target. Target 1 is created only when the second pass needs it.
            RenderTexture[] renderTextures = new RenderTexture[2];
            renderTextures[0] = G.CreateRenderTarget();
            renderTextures[1] = null;

            int index = 0;
            
            RenderTexture previousRenderTarget = G.SetNewRenderTarget(renderTextures[index]);

            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    index = 1 - index;
                    if (renderTextures[index] == null)
                    {
                        renderTextures[index] = G.CreateRenderTarget();
                    }

                    G.SetNewRenderTarget(renderTextures[index]);
                    
                    if (isSprite)
                    {
                        G.ClearRect(rc);
                    }
                    else
                    {
                        G.ClearTransparent();
                    }
                }

                items[i].Draw(texture, rc, isSprite);
                texture = renderTextures[index];
            }

            // The caller's target is restored before the final draw, so the result lands where the
            // caller was drawing.
            G.SetNewRenderTarget(previousRenderTarget);
            DrawMaterial(texture, rc, true, -1);

            G.ReleaseRenderTarget(renderTextures[0]);
            G.ReleaseRenderTarget(renderTextures[1]);
        }
    }

    public void DrawMaterial(Material material, Rectangle rc, bool updateUVs, int pass)
    {
        // With updateUVs, the draw is bracketed by SetUVs, given rc and the screen size,
        // and ResetUVs. Pass -1 uses DrawMaterial; any other value goes to
        // DrawMaterialPass as the pass.
        if (updateUVs)
        {
            G.graphicDevice.SetUVs(rc, G.gameReference.screenArea.width, G.gameReference.screenArea.height, false, false);
            if (pass == -1)
                G.graphicDevice.DrawMaterial(material, 1);
            else
                G.graphicDevice.DrawMaterialPass(material, pass, 1);
            G.graphicDevice.ResetUVs();
        }
        else
        {
            if (pass == -1)
                G.graphicDevice.DrawMaterial(material, 1);
            else
                G.graphicDevice.DrawMaterialPass(material, pass, 1);
        }
    }

    public void DrawMaterial(Texture texture, Rectangle rc, bool updateUVs, int pass)
    {
        // The texture is bound to the shared material only for this draw and cleared after it.
        outputMaterial.mainTexture = texture;
        DrawMaterial(outputMaterial, rc, updateUVs, pass);
        outputMaterial.mainTexture = null;
    }

    public void DrawMaterial(Material material, Rectangle rc, bool updateUVs, int pass, params Vector2[] offsets)
    {
        // Draws once per offset, first setting _BlurOffsets to (x, y, 0, 0); no offsets means no
        // draw.
        for (int i = 0; i < offsets.Length; i++)
        {
            material.SetVector("_BlurOffsets", new Vector4(offsets[i].x, offsets[i].y, 0, 0));
            DrawMaterial(material, rc, updateUVs, pass);
        }
    }
}
