/*
 * Draws a texture through a grayscale material that SetupEffect creates and cleanMemory destroys;
 * the base class reads the parameters.
 */
using UnityEngine;


public class EffectItem_Grayscale : EffectItem
{
    public Material material_grayscale; 
    
	
    public EffectItem_Grayscale (Effect parent)
    { 
		type = EFFECT.GRAYSCALE;
		effect = parent;

    } 


    public override void SetupEffect (Asset asset)
    {
        base.SetupEffect(asset); 
        material_grayscale = new Material(G.gameReference.GetShader(SHADER.GRAYSCALE)); 
    }

	public override void cleanMemory ()
	{ 
        G.objectDestroyImmediate(material_grayscale);
        material_grayscale = null;
        base.cleanMemory();
    }


    public override void Draw (Texture texture, Rectangle rc, bool isSprite)
    {
        // The texture is bound only for this draw and cleared afterwards, so the material holds no
        // reference to it between calls.
        material_grayscale.mainTexture = texture; 
        effect.DrawMaterial (material_grayscale, rc, false, -1); 
        material_grayscale.mainTexture = null; 
    }
} 
