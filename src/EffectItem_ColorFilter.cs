/*
 * Draws a texture through one of two materials chosen at setup: a grayscale material when the
 * style maps to shader type 0, otherwise a color filter that samples one row of the shared filter
 * texture. SetupEffect must run before Draw, because it creates both materials and computes the
 * row.
 */
using UnityEngine;
public class EffectItem_ColorFilter : EffectItem
{
    public Material material_colorFilter;
    public Material material_grayscale;
    
    public int shaderType;
    public float mapRow;
    
	
    public EffectItem_ColorFilter (Effect parent)
    { 
		type = EFFECT.COLORFILTER;
		effect = parent; 
    } 


    public override void SetupEffect (Asset asset)
    {
        base.SetupEffect(asset); 
        material_colorFilter = new Material(G.gameReference.GetShader(SHADER.COLORFILTER)); 
        material_grayscale = new Material(G.gameReference.GetShader(SHADER.GRAYSCALE)); 

        // The "Style" parameter must exist and must be a key of colorFilterStyles, or one of these
        // lookups throws.
        shaderType = G.gameReference.colorFilterStyles[parameters["Style"]];
        // Maps the shader type to a row coordinate that counts down from 1: type 1 gives 1.0, type
        // 2 gives 1 - 1/255 ≈ 0.996.
        mapRow = 1f - ((shaderType - 1) / 255f);
    }

	public override void cleanMemory ()
	{ 
        G.objectDestroyImmediate(material_colorFilter);
        material_colorFilter = null;
        G.objectDestroyImmediate(material_grayscale);
        material_grayscale = null;
        
        base.cleanMemory();
    }
    
    public override void Draw (Texture texture, Rectangle rc, bool isSprite)
    {
        if (shaderType == 0) {
            material_grayscale.mainTexture = texture;
            
            effect.DrawMaterial (material_grayscale, rc, false, -1);
            
            material_grayscale.mainTexture = null;
        } 
        else { 
            material_colorFilter.mainTexture = texture; 
            
            material_colorFilter.SetTexture("_FilterTex", G.gameReference.filterTexture);
            
            material_colorFilter.SetFloat("_row", mapRow);
            
            effect.DrawMaterial (material_colorFilter, rc, false, -1);
            
            material_colorFilter.mainTexture = null; 
        }
    }
} 
