/*
 * Base class for one step of an Effect. SetupEffect reads named string parameters from an asset,
 * and subclasses override Draw and cleanMemory.
 */
using UnityEngine;
using System.Collections.Generic;
public class EffectItem
{
	public Effect effect; 
	public EFFECT type; 
	
    public Dictionary<string, string> parameters; 
	
	public EffectItem ()
	{ 
	}

	
    public virtual void SetupEffect (Asset asset)
    {
        // A 16-bit count comes first, then that many key/value string pairs. A repeated key makes
        // Dictionary.Add throw.
        int numParameters = asset.ReadDataInt16();
        parameters = new Dictionary<string, string>();

        for (int i = 0; i < numParameters; i++) {
            parameters.Add(asset.ReadDataString(), asset.ReadDataString());
        }
    }

	public virtual void cleanMemory ()
	{ 
		parameters = null;
	} 
	
    public virtual void Reset ()
    {
    }


    public virtual void Draw (Texture texture, Rectangle rc, bool isSprite)
    {
    }
} 

public enum EFFECT {
    COLORFILTER,
    GRAYSCALE,
    COUNT
}
