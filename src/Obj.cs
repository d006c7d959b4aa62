/*
 * Describes a scene object and manages how its graphics are loaded and released as scenes change.
 * Read loads the sprites in _365 that belong to no pack group or to the given scene, plus the
 * frame masks of its animations, and then sets _369. While _369 stays set, later calls load only
 * the sprites packed for the new scene. Unload either releases just the leaving scene's
 * packed sprites or releases everything and clears _369. Save and Load store and restore two
 * fields, and RunUserEvents runs the object's user event scripts.
 */
using System.IO;
using UnityEngine;

public class Obj
{
    public string pao_identifier;

    public float _354 = 0.02f;

    public int _355 = 8;

    public int _347;

    public int _348;

    public int _349;

    public int _350;

    public int _351;

    public int _352;

    public bool _353;

    public float _357 = 0.1f;

    public bool _356;

    public Color pao_speakingColor;

    public bool _358;

    public Term paoCaption;

    public bool _361;

    public bool _362;

    public Sprite _363;

    public Sprite _364;

    public Sprite[] _365;

    public Anim[] _366;

    public SubObj[] _367;

    public UserEvent[] pao_userEventArray;

    /// <summary>
    /// Set once Read has done a full load; Unload clears it only on its full-release
    /// path.
    /// </summary>
    public bool _369;

    /// <summary>
    /// While set, Read loads nothing and Unload always takes its full-release path.
    /// </summary>
    public bool _370;

    /// <summary>
    /// Passing a null next scene makes Unload release every sprite and mask before the
    /// caption sub and _370 are cleared.
    /// </summary>
    public void paoSubCaption()
    {
        paoDestroySprite(null, null);
        paoCaption.m_sub = 0;
        _370 = false;
    }

    /// <summary>
    /// Writes the caption sub and then _370; Load must read them back in exactly this order.
    /// </summary>
    public void pao_save(Stream stream)
    {
        G.WriteByteInt(stream, paoCaption.m_sub);
        G.WriteByteBool(stream, _370);
    }

    public void __32(Asset asset)
    {
        paoCaption.m_sub = asset.ReadDataByte();
        _370 = asset.ReadDataBool();
    }

    public void paoRead(Asset asset, Scene scene)
    {
        if (_370)
        {
            return;
        }

        // Already fully loaded: group NONE sprites and masks survived the partial release, so only
        // sprites packed for this scene are read.
        if (_369)
        {
            for (int i = 0; i < _365.Length; i++)
            {
                if (_365[i] != null && _365[i].packGroup == PACKGROUP.SCN && _365[i].label == scene.identifier)
                {
                    _365[i].Read(asset);
                }
            }
        }
        else
        {
            for (int i = 0; i < _365.Length; i++)
            {
                if (_365[i] != null && (_365[i].packGroup == PACKGROUP.OBJ || (_365[i].packGroup == PACKGROUP.SCN && _365[i].label == scene.identifier)))
                {
                    _365[i].Read(asset);
                }
            }
            // Masks are loaded only on the first full load and skipped for frames with _383 set;
            // Unload uses the same filter when releasing them.
            for (int i = 0; i < _366.Length; i++)
            {
                for (int j = 0; j < _366[i]._378.Length; j++)
                {
                    for (int k = 0; k < _366[i]._378[j].__212(); k++)
                    {
                        if (_366[i]._378[j]._380[k]._384 != null && !_366[i]._378[j]._380[k]._383)
                        {
                            _366[i]._378[j]._380[k]._384.paoRead(asset);
                        }
                    }
                }
            }
            _369 = true;
        }
    }

    public void paoDestroySprite(Scene scene, Scene nextScene)
    {
        // The partial path compares scene.pao_identifier, so scene must be non-null whenever
        // nextScene.FindSceneObj returns non-null for this object; NONE sprites and masks then
        // stay loaded.
        if (!_370 && nextScene != null && nextScene.FindSceneObj(this) != null)
        {
            for (int i = 0; i < _365.Length; i++)
            {
                if (_365[i] != null && _365[i].packGroup == PACKGROUP.SCN && _365[i].label == scene.identifier)
                {
                    _365[i].Unload();
                }
            }
            // _369 stays set, so the next Read takes its partial path and loads only the new
            // scene's packed sprites.
            return;
        }

        for (int i = 0; i < _365.Length; i++)
        {
            if (_365[i] != null)
            {
                _365[i].Unload();
            }
        }
        for (int i = 0; i < _366.Length; i++)
        {
            for (int j = 0; j < _366[i]._378.Length; j++)
            {
                for (int k = 0; k < _366[i]._378[j].__212(); k++)
                {
                    if (_366[i]._378[j]._380[k]._384 != null && !_366[i]._378[j]._380[k]._383)
                    {
                        _366[i]._378[j]._380[k]._384.paoDestroySprite();
                    }
                }
            }
        }
        _369 = false;
    }

    /// <summary>
    /// Returns the first sub-object that G.Compare reports equal to name, or null for an empty name
    /// or no match; __206 searches _366 the same way.
    /// </summary>
    public SubObj __205(string name)
    {
        if (name == string.Empty)
        {
            return null;
        }
        for (int i = 0; i < _367.Length; i++)
        {
            if (G.Compare(_367[i].name, name) == 0)
            {
                return _367[i];
            }
        }
        return null;
    }

    public Anim __206(string name)
    {
        if (name == string.Empty)
        {
            return null;
        }
        for (int i = 0; i < _366.Length; i++)
        {
            if (G.Compare(_366[i].name, name) == 0)
            {
                return _366[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first player whose item list holds this exact instance, compared by reference,
    /// or null when none does.
    /// </summary>
    public Player getActivePlayer()
    {
        for (int i = 0; i < G.gameReference.playerArray.Length; i++)
        {
            for (int j = 0; j < G.gameReference.playerArray[i].paoListPlayerSprites.Count; j++)
            {
                if (G.gameReference.playerArray[i].paoListPlayerSprites[j] == this)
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
    public bool __207(int type, string param1, string param2, bool alreadyFound = false, bool twice = false)
    {
        bool returnValue = false;
        for (int i = 0; i < pao_userEventArray.Length; i++)
        {
            if (pao_userEventArray[i].type == type && pao_userEventArray[i].objectName == param1 && pao_userEventArray[i].targetName == param2)
            {
                returnValue = true;
                pao_userEventArray[i].paoScript.__301();
            }
        }
        if (twice && type == 5)
        {
            for (int i = 0; i < pao_userEventArray.Length; i++)
            {
                if (pao_userEventArray[i].type == type && pao_userEventArray[i].objectName == param2 && pao_userEventArray[i].targetName == param1)
                {
                    returnValue = true;
                    pao_userEventArray[i].paoScript.__301();
                }
            }
        }
        if (!returnValue && !alreadyFound)
        {
            for (int i = 0; i < pao_userEventArray.Length; i++)
            {
                if (pao_userEventArray[i].type == type && pao_userEventArray[i].objectName == param1 && pao_userEventArray[i].targetName == "*")
                {
                    returnValue = true;
                    pao_userEventArray[i].paoScript.__301();
                }
            }
            if (!returnValue)
            {
                for (int i = 0; i < pao_userEventArray.Length; i++)
                {
                    if (pao_userEventArray[i].type == type && pao_userEventArray[i].objectName == "*" && pao_userEventArray[i].targetName == "*")
                    {
                        returnValue = true;
                        pao_userEventArray[i].paoScript.__301();
                    }
                }
            }
        }
        return returnValue;
    }
}
