using UnityEngine;


public class EffectItem_Grayscale : EffectItem
{
    public Material paoSpriteMaterial; 
    
	
    public EffectItem_Grayscale (Effect parent)
    { 
		type = EFFECT.GRAYSCALE;
		effect = parent;

    } 


    public override void paoSetupEffect (Asset asset)
    {
        base.paoSetupEffect(asset); 
        paoSpriteMaterial = new Material(G.gameReference.GetShader(SHADER.GRAYSCALE)); 
    }

	public override void cleanMemory ()
	{ 
        G.objectDestroyImmediate(paoSpriteMaterial);
        paoSpriteMaterial = null;
        base.cleanMemory();
    }


    public override void paoFormatText (Texture texture, Rectangle rc, bool isSprite)
    {
        paoSpriteMaterial.mainTexture = texture; 
        effect.pao_assignMaterial (paoSpriteMaterial, rc, false, -1); 
        paoSpriteMaterial.mainTexture = null; 
    }
} 
