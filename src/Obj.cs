/*
 * Describes a scene object and manages how its graphics are loaded and released as scenes change.
 * Read loads the sprites in sprites that are in the OBJ pack group or packed for the given scene, plus the
 * frame masks of its animations, and then sets isLoaded. While isLoaded stays set, later calls load only
 * the sprites packed for the new scene. Unload either releases just the leaving scene's
 * packed sprites or releases everything and clears isLoaded. Save and Load store and restore two
 * fields, and RunUserEvents runs the object's user event scripts.
 */
using System.IO;
using UnityEngine;

public class Obj
{
    public string identifier;

    public float trailPeriod = 0.02f;

    public int trailLength = 8;

    public int hotspotX;

    public int hotspotY;

    public int unusedA;

    public int unusedB;

    public int walkSpeedX;

    public int walkSpeedY;

    public bool hasTrail;

    public float turnStepTime = 0.1f;

    public bool turnOnTheSpot;

    public Color speakingColor;

    public bool neverDrawn;

    public Term caption;

    public bool notClickable;

    public bool useHitBox;

    public Sprite icon;

    public Sprite secondIcon;

    public Sprite[] sprites;

    public Anim[] anims;

    public SubObj[] subObjects;

    public UserEvent[] userEventArray;

    /// <summary>
    /// Set once Read has done a full load; Unload clears it only on its full-release
    /// path.
    /// </summary>
    public bool isLoaded;

    /// <summary>
    /// While set, Read loads nothing and Unload always takes its full-release path.
    /// </summary>
    public bool isDisabled;

    /// <summary>
    /// Passing a null next scene makes Unload release every sprite and mask before the
    /// caption sub and isDisabled are cleared.
    /// </summary>
    public void Reset()
    {
        Unload(null, null);
        caption.m_sub = 0;
        isDisabled = false;
    }

    /// <summary>
    /// Writes the caption sub and then isDisabled; Load must read them back in exactly this order.
    /// </summary>
    public void Save(Stream stream)
    {
        G.WriteByteInt(stream, caption.m_sub);
        G.WriteByteBool(stream, isDisabled);
    }

    public void Load(Asset asset)
    {
        caption.m_sub = asset.ReadDataByte();
        isDisabled = asset.ReadDataBool();
    }

    public void Read(Asset asset, Scene scene)
    {
        if (isDisabled)
        {
            return;
        }

        // Already fully loaded: group OBJ sprites and masks survived the partial release, so only
        // sprites packed for this scene are read.
        if (isLoaded)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i].packGroup == PACKGROUP.SCN && sprites[i].label == scene.identifier)
                {
                    sprites[i].Read(asset);
                }
            }
        }
        else
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && (sprites[i].packGroup == PACKGROUP.OBJ || (sprites[i].packGroup == PACKGROUP.SCN && sprites[i].label == scene.identifier)))
                {
                    sprites[i].Read(asset);
                }
            }
            // Masks are loaded only on the first full load and skipped for frames with m_noMask set;
            // Unload uses the same filter when releasing them.
            for (int i = 0; i < anims.Length; i++)
            {
                for (int j = 0; j < anims[i].directions.Length; j++)
                {
                    for (int k = 0; k < anims[i].directions[j].GetFrameCount(); k++)
                    {
                        if (anims[i].directions[j].m_frames[k].m_mask != null && !anims[i].directions[j].m_frames[k].m_noMask)
                        {
                            anims[i].directions[j].m_frames[k].m_mask.Read(asset);
                        }
                    }
                }
            }
            isLoaded = true;
        }
    }

    public void Unload(Scene scene, Scene nextScene)
    {
        // The partial path compares scene.identifier, so scene must be non-null whenever
        // nextScene.FindSceneObj returns non-null for this object; OBJ sprites and masks then
        // stay loaded.
        if (!isDisabled && nextScene != null && nextScene.FindSceneObj(this) != null)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i].packGroup == PACKGROUP.SCN && sprites[i].label == scene.identifier)
                {
                    sprites[i].Unload();
                }
            }
            // isLoaded stays set, so the next Read takes its partial path and loads only the new
            // scene's packed sprites.
            return;
        }

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] != null)
            {
                sprites[i].Unload();
            }
        }
        for (int i = 0; i < anims.Length; i++)
        {
            for (int j = 0; j < anims[i].directions.Length; j++)
            {
                for (int k = 0; k < anims[i].directions[j].GetFrameCount(); k++)
                {
                    if (anims[i].directions[j].m_frames[k].m_mask != null && !anims[i].directions[j].m_frames[k].m_noMask)
                    {
                        anims[i].directions[j].m_frames[k].m_mask.Unload();
                    }
                }
            }
        }
        isLoaded = false;
    }

    /// <summary>
    /// Returns the first sub-object that G.Compare reports equal to name, or null for an empty name
    /// or no match; FindAnim searches anims the same way.
    /// </summary>
    public SubObj FindSubObj(string name)
    {
        if (name == string.Empty)
        {
            return null;
        }
        for (int i = 0; i < subObjects.Length; i++)
        {
            if (G.Compare(subObjects[i].name, name) == 0)
            {
                return subObjects[i];
            }
        }
        return null;
    }

    public Anim FindAnim(string name)
    {
        if (name == string.Empty)
        {
            return null;
        }
        for (int i = 0; i < anims.Length; i++)
        {
            if (G.Compare(anims[i].name, name) == 0)
            {
                return anims[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first player whose item list holds this exact instance, compared by reference,
    /// or null when none does.
    /// </summary>
    public Player GetHolder()
    {
        for (int i = 0; i < G.gameReference.playerArray.Length; i++)
        {
            for (int j = 0; j < G.gameReference.playerArray[i].inventory.Count; j++)
            {
                if (G.gameReference.playerArray[i].inventory[j] == this)
                {
                    return G.gameReference.playerArray[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Runs every matching event script, not just the first, and returns whether any ran. Exact
    /// (param1, param2) matches come first, and with twice set and type 5 the reversed pair runs
    /// too. Only when nothing ran and alreadyFound is false does it try (param1, "*"), then ("*",
    /// "*") if that also finds nothing. Example: "a", "b" with only an ("a", "*") event runs it and
    /// returns true. Matching uses ordinal ==, unlike the G.Compare name lookups.
    /// </summary>
    public bool RunUserEvents(int type, string param1, string param2, bool alreadyFound = false, bool twice = false)
    {
        bool returnValue = false;
        for (int i = 0; i < userEventArray.Length; i++)
        {
            if (userEventArray[i].type == type && userEventArray[i].objectName == param1 && userEventArray[i].targetName == param2)
            {
                returnValue = true;
                userEventArray[i].script.Run();
            }
        }
        if (twice && type == UserEvent.USE)
        {
            for (int i = 0; i < userEventArray.Length; i++)
            {
                if (userEventArray[i].type == type && userEventArray[i].objectName == param2 && userEventArray[i].targetName == param1)
                {
                    returnValue = true;
                    userEventArray[i].script.Run();
                }
            }
        }
        if (!returnValue && !alreadyFound)
        {
            for (int i = 0; i < userEventArray.Length; i++)
            {
                if (userEventArray[i].type == type && userEventArray[i].objectName == param1 && userEventArray[i].targetName == "*")
                {
                    returnValue = true;
                    userEventArray[i].script.Run();
                }
            }
            if (!returnValue)
            {
                for (int i = 0; i < userEventArray.Length; i++)
                {
                    if (userEventArray[i].type == type && userEventArray[i].objectName == "*" && userEventArray[i].targetName == "*")
                    {
                        returnValue = true;
                        userEventArray[i].script.Run();
                    }
                }
            }
        }
        return returnValue;
    }
}
