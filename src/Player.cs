/*
 * Holds one character's inventory and runs its user events. Items are Obj instances kept in
 * paoListPlayerSprites without duplicates; __215 and __216 add and remove them and, unless m_dump
 * is set, load or release each item's two sprites. _324 is the index of the first item shown and
 * is kept in range by __218. Both __219 hit-testing and Draw drawing map visible cell i to item
 * _324 + i in inventoryCells[i + 1]. Save and Load write and read the same fields in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Player
{
    public bool m_dump;

    public bool m_pao_sceneScrolling;

    public bool m_pao_smooth;

    public UserEvent[] pao_userEventArray;

    public Sprite _363;

    public Obj pao_currentObject;

    public SceneObj _395;

    /// <summary>
    /// Index of the first item shown in the inventory bar; it is 0 whenever all items fit.
    /// </summary>
    public int _324;

    public Scene m_lastScene;

    public string pao_identifier = string.Empty;

    /// <summary>
    /// Defaults that Reset copies into m_pao_sceneScrolling and m_pao_smooth.
    /// </summary>
    public bool pao_sceneScrolling = true;

    public bool pao_smooth = true;

    public List<Obj> paoListPlayerSprites = new List<Obj>();

    /// <summary>
    /// Set to -1 by a reset, and saved and restored alongside m_lastScene.
    /// </summary>
    public int m_lastX1K = -1;

    public int m_lastY1K = -1;

    /// <summary>
    /// Releases every item's sprites before clearing the list, so nothing loaded by __215 stays
    /// behind. It then restores the live flags from their defaults and clears the last scene and
    /// coordinates.
    /// </summary>
    public void paoSubCaption()
    {
        paoDestroySprite();
        _395 = null;

        for (int i = 0; i < paoListPlayerSprites.Count; i++)
        {
            if (paoListPlayerSprites[i]._363 != null)
            {
                paoListPlayerSprites[i]._363.Unload();
            }
            if (paoListPlayerSprites[i]._364 != null)
            {
                paoListPlayerSprites[i]._364.Unload();
            }
        }
        paoListPlayerSprites.Clear();
        pao_currentObject = null;
        m_pao_sceneScrolling = pao_sceneScrolling;
        m_pao_smooth = pao_smooth;
        m_lastScene = null;
        m_lastX1K = -1;
        m_lastY1K = -1;
    }

    /// <summary>
    /// Writes two bools, the current object's identifier (empty when null), a four-byte item count,
    /// each item's identifier, the last scene's identifier (empty when null) and the two
    /// coordinates; Load reads exactly this sequence.
    /// </summary>
    public void pao_save(Stream stream)
    {
        G.WriteByteBool(stream, m_pao_sceneScrolling);
        G.WriteByteBool(stream, m_pao_smooth);
        G.WriteString(stream, pao_currentObject == null ? string.Empty : pao_currentObject.pao_identifier);
        G.WriteFourBytes(stream, paoListPlayerSprites.Count);
        for (int i = 0; i < paoListPlayerSprites.Count; i++)
        {
            G.WriteString(stream, paoListPlayerSprites[i].pao_identifier);
        }
        G.WriteString(stream, m_lastScene == null ? string.Empty : m_lastScene.identifier);
        G.WriteFourBytes(stream, m_lastX1K);
        G.WriteFourBytes(stream, m_lastY1K);
    }

    /// <summary>
    /// Items are appended through __215, so duplicates and identifiers that FindObject resolves
    /// to null are skipped. Each restored item gets its sprites loaded unless m_dump is set.
    /// </summary>
    public void __32(Asset asset)
    {
        m_pao_sceneScrolling = asset.ReadDataBool();
        m_pao_smooth = asset.ReadDataBool();
        pao_currentObject = G.gameReference.FindObject(asset.ReadDataString());
        int num = asset.ReadDataInt32();
        for (int i = 0; i < num; i++)
        {
            __215(G.gameReference.FindObject(asset.ReadDataString()));
        }
        m_lastScene = G.gameReference.FindScene(asset.ReadDataString());
        m_lastX1K = asset.ReadDataInt32();
        m_lastY1K = asset.ReadDataInt32();
    }

    public void paoRead()
    {
    }

    public void paoDestroySprite()
    {
        _324 = 0;
    }

    public bool __214()
    {
        return pao_identifier == string.Empty;
    }

    /// <summary>
    /// Ignores null and items already held. The graphic asset is opened on every call and closed
    /// after both sprites are read; if G.LoadAsset returns null, the item is still added but its
    /// sprites stay unloaded.
    /// </summary>
    public void __215(Obj obj)
    {
        if (obj != null && paoListPlayerSprites.IndexOf(obj) == -1)
        {
            paoListPlayerSprites.Add(obj);
            if (!m_dump)
            {
                Asset asset = G.LoadAsset(G.graphicPath);
                if (asset != null)
                {
                    if (obj._363 != null)
                    {
                        obj._363.Read(asset);
                    }
                    if (obj._364 != null)
                    {
                        obj._364.Read(asset);
                    }
                    asset.Close();
                }
            }
        }
    }

    /// <summary>
    /// Removal can leave _324 past the last full page, so __218 re-clamps it before the sprites are
    /// released; an item not held changes nothing.
    /// </summary>
    public void __216(Obj obj)
    {
        int num = paoListPlayerSprites.IndexOf(obj);
        if (num != -1)
        {
            paoListPlayerSprites.RemoveAt(num);
            __218();
            if (!m_dump)
            {
                if (obj._363 != null)
                {
                    obj._363.Unload();
                }
                if (obj._364 != null)
                {
                    obj._364.Unload();
                }
            }
        }
    }

    public bool __217(Obj obj)
    {
        return obj != null && paoListPlayerSprites.IndexOf(obj) != -1;
    }

    /// <summary>
    /// itemCellCount serves as the number of item cells. When the items fit, the offset is 0;
    /// otherwise it is capped at items minus cells. Example: 4 cells and 6 items give num -2, so an
    /// offset of 3 drops to 2 and items 2 to 5 are shown. A negative offset becomes 0.
    /// </summary>
    public void __218()
    {
        if (_324 < 0)
        {
            _324 = 0;
        }
        else
        {
            int num = G.gameReference.itemCellCount - paoListPlayerSprites.Count;
            if (num >= 0)
            {
                _324 = 0;
            }
            else if (_324 > -num)
            {
                _324 = paoListPlayerSprites.Count - G.gameReference.itemCellCount;
            }
        }
    }

    /// <summary>
    /// Returns null when the bar is hidden or the point lies outside screenArea. Cell i is
    /// inventoryCells[i + 1] and holds item _324 + i, and the loop stops when items run out, so
    /// empty cells return null. Example: with _324 = 2, a click in inventoryCells[2] returns
    /// item 3.
    /// </summary>
    public Obj __219(int xView, int yView)
    {
        if (!G.gameReference.isInventoryItemBarVisible)
        {
            return null;
        }
        if (!G.gameReference.screenArea.__225(xView, yView))
        {
            return null;
        }
        int num = _324;
        for (int i = 0; i < G.gameReference.itemCellCount; i++)
        {
            if (num >= paoListPlayerSprites.Count)
            {
                break;
            }
            Rectangle rectangle = G.gameReference.inventoryCells[i + 1];
            if (rectangle.__225(xView, yView))
            {
                return paoListPlayerSprites[num];
            }
            num++;
        }
        return null;
    }

    /// <summary>
    /// Matches in the same order as Obj.RunUserEvents: the exact pair, the reversed pair when twice is set
    /// with type 5, then (param1, "*") and ("*", "*") only when nothing ran and alreadyFound is
    /// false.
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

    /// <summary>
    /// Items go into cells 1 to itemCellCount, and other players' _363 sprites go into cells from
    /// itemCellCount + 2 on.
    /// </summary>
    public void paoShow()
    {
        if (!G.gameReference.isInventoryItemBarVisible)
        {
            return;
        }
        int num = _324;
        for (int i = 0; i < G.gameReference.itemCellCount; i++)
        {
            if (num >= paoListPlayerSprites.Count)
            {
                break;
            }
            Obj o = paoListPlayerSprites[num];
            if (o != null && o._363 != null && o._363.spriteMaterial != null)
            {
                G.graphicDevice.DrawSprite(o._363.spriteMaterial, G.gameReference.inventoryCells[i + 1], 1f);
            }
            num++;
        }

        // Cell itemCellCount + 1 lies between the two groups and is not drawn here.
        int num2 = G.gameReference.itemCellCount + 2;
        for (int i = 0; i < G.gameReference.playerArray.Length; i++)
        {
            Player player = G.gameReference.playerArray[i];
            // Skipping this player uses no cell, but a null player or one without a material still
            // uses one, so the players after it do not shift.
            if (player == this)
            {
                continue;
            }
            if (player != null && player._363 != null && player._363.spriteMaterial != null)
            {
                G.graphicDevice.DrawSprite(player._363.spriteMaterial, G.gameReference.inventoryCells[num2], 1f);
            }
            num2++;
        }
    }
}
