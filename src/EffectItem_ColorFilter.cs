using UnityEngine;
public class EffectItem_ColorFilter : EffectItem
{
    public Material paoSpriteMaterial;
    public Material material_grayscale;
    
    public int shaderType;
    public float mapRow;
    
	
    public EffectItem_ColorFilter (Effect parent)
    { 
		type = EFFECT.COLORFILTER;
		effect = parent; 
    } 


    public override void paoSetupEffect (Asset asset)
    {
        base.paoSetupEffect(asset); 
        paoSpriteMaterial = new Material(G.gameReference.GetShader(SHADER.COLORFILTER)); 
        material_grayscale = new Material(G.gameReference.GetShader(SHADER.GRAYSCALE)); 

        shaderType = G.gameReference.colorFilterStyles[parameters["Style"]];
        mapRow = 1f - ((shaderType - 1) / 255f);
    }

	public override void cleanMemory ()
	{ 
        G.objectDestroyImmediate(paoSpriteMaterial);
        paoSpriteMaterial = null;
        G.objectDestroyImmediate(material_grayscale);
        material_grayscale = null;
        
        base.cleanMemory();
    }
    
    public override void paoFormatText (Texture texture, Rectangle rc, bool isSprite)
    {
        if (shaderType == 0) {
            material_grayscale.mainTexture = texture;
            
            effect.pao_assignMaterial (material_grayscale, rc, false, -1);
            
            material_grayscale.mainTexture = null;
        } 
        else { 
            paoSpriteMaterial.mainTexture = texture; 
            
            paoSpriteMaterial.SetTexture("_FilterTex", G.gameReference.filterTexture);
            
            paoSpriteMaterial.SetFloat("_row", mapRow);
            
            effect.pao_assignMaterial (paoSpriteMaterial, rc, false, -1);
            
            paoSpriteMaterial.mainTexture = null; 
        }
    }
} 
