/*
 * Runs a texture through a list of post-processing items read from an asset, then draws the result
 * with the ALPHAPOST material. With one item it draws directly. With more, each item renders into
 * one of two render textures in turn, and the last output is drawn onto the caller's render
 * target.
 */
using UnityEngine;

public class Effect
{
    public string pao_identifier;

    public Material paoSpriteMaterial;
    
    public EffectItem[] paoEffectArray;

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

    public void paoSetupEffect(Asset asset)
    {
        // A count of 0 leaves paoEffectArray null, so GetItemCount returns 0 and the texture is
        // drawn through paoSpriteMaterial as it is.
        int size = asset.ReadDataInt16();

        paoSpriteMaterial = new Material(G.gameReference.GetShader(SHADER.ALPHAPOST));
        paoSpriteMaterial.color = new Color(1, 1, 1, 1);

        if (size == 0)
        {
            return;
        }

        paoEffectArray = new EffectItem[size];

        // The stream alternates each item's name with its own data, which that item's
        // paoSetupEffect reads.
        for (int i = 0; i < size; i++)
        {
            paoEffectArray[i] = CreateItem(asset.ReadDataString());
            paoEffectArray[i].paoSetupEffect(asset);
        }
    }

    public void Release()
    {
        G.objectDestroyImmediate(paoSpriteMaterial);
        paoSpriteMaterial = null;

        if (paoEffectArray != null)
        {
            for (int i = 0; i < paoEffectArray.Length; i++)
            {
                // Each item gets __52 before it is dropped.
                paoEffectArray[i].cleanMemory();
                paoEffectArray[i] = null;
            }
            paoEffectArray = null;
        }
    }

    public void paoSubCaption()
    {
        if (paoEffectArray != null)
        {
            for (int i = 0; i < paoEffectArray.Length; i++)
            {
                paoEffectArray[i].paoSubCaption();
            }
        }
    }

    public int GetItemCount()
    {
        return (paoEffectArray == null ? 0 : paoEffectArray.Length);
    }

    public void paoRead()
    {
    }

    public void paoDestroySprite()
    {
    }

    public void paoFormatText(Texture texture, Rectangle rc, bool isSprite)
    {
        if (GetItemCount() == 0)
        {
            pao_assignMaterial(texture, rc, false, -1);
        }
        else if (GetItemCount() == 1)
        {
            paoEffectArray[0].paoFormatText(texture, rc, isSprite);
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

            for (int i = 0; i < paoEffectArray.Length; i++)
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

                paoEffectArray[i].paoFormatText(texture, rc, isSprite);
                texture = renderTextures[index];
            }

            // The caller's target is restored before the final draw, so the result lands where the
            // caller was drawing.
            G.SetNewRenderTarget(previousRenderTarget);
            pao_assignMaterial(texture, rc, true, -1);

            G.ReleaseRenderTarget(renderTextures[0]);
            G.ReleaseRenderTarget(renderTextures[1]);
        }
    }

    public void pao_assignMaterial(Material material, Rectangle rc, bool updateUVs, int pass)
    {
        // With updateUVs, the draw is bracketed by paoOpenFile89, given rc and the screen size,
        // and paoOpenFile90. Pass -1 uses pao_assignMaterial; any other value goes to
        // paoOpenFile94 as the pass.
        if (updateUVs)
        {
            G.graphicDevice.paoOpenFile89(rc, G.gameReference.screenArea.width, G.gameReference.screenArea.height, false, false);
            if (pass == -1)
                G.graphicDevice.pao_assignMaterial(material, 1);
            else
                G.graphicDevice.paoOpenFile94(material, pass, 1);
            G.graphicDevice.paoOpenFile90();
        }
        else
        {
            if (pass == -1)
                G.graphicDevice.pao_assignMaterial(material, 1);
            else
                G.graphicDevice.paoOpenFile94(material, pass, 1);
        }
    }

    public void pao_assignMaterial(Texture texture, Rectangle rc, bool updateUVs, int pass)
    {
        // The texture is bound to the shared material only for this draw and cleared after it.
        paoSpriteMaterial.mainTexture = texture;
        pao_assignMaterial(paoSpriteMaterial, rc, updateUVs, pass);
        paoSpriteMaterial.mainTexture = null;
    }

    public void pao_assignMaterial(Material material, Rectangle rc, bool updateUVs, int pass, params Vector2[] offsets)
    {
        // Draws once per offset, first setting _BlurOffsets to (x, y, 0, 0); no offsets means no
        // draw.
        for (int i = 0; i < offsets.Length; i++)
        {
            material.SetVector("_BlurOffsets", new Vector4(offsets[i].x, offsets[i].y, 0, 0));
            pao_assignMaterial(material, rc, updateUVs, pass);
        }
    }
}
