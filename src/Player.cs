/*
 * Holds one character's inventory and runs its user events. Items are Obj instances kept in
 * inventory without duplicates; AddItem and RemoveItem add and remove them and, unless m_skipItemIcons
 * is set, load or release each item's two sprites. m_itemScroll is the index of the first item shown and
 * is kept in range by ClampItemScroll. Both GetItemAt hit-testing and Draw drawing map visible cell i to item
 * m_itemScroll + i in inventoryCells[i + 1]. Save and Load write and read the same fields in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Player
{
    public bool m_skipItemIcons;

    public bool m_sceneScrolling;

    public bool m_smooth;

    public UserEvent[] userEventArray;

    public Sprite icon;

    public Obj currentObject;

    public SceneObj m_sceneObj;

    /// <summary>
    /// Index of the first item shown in the inventory bar; it is 0 whenever all items fit.
    /// </summary>
    public int m_itemScroll;

    public Scene m_lastScene;

    public string identifier = string.Empty;

    /// <summary>
    /// Defaults that Reset copies into m_sceneScrolling and m_smooth.
    /// </summary>
    public bool sceneScrolling = true;

    public bool smooth = true;

    public List<Obj> inventory = new List<Obj>();

    /// <summary>
    /// Set to -1 by a reset, and saved and restored alongside m_lastScene.
    /// </summary>
    public int m_lastX1K = -1;

    public int m_lastY1K = -1;

    /// <summary>
    /// Releases every item's sprites before clearing the list, so nothing loaded by AddItem stays
    /// behind. It then restores the live flags from their defaults and clears the last scene and
    /// coordinates.
    /// </summary>
    public void Reset()
    {
        Unload();
        m_sceneObj = null;

        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].icon != null)
            {
                inventory[i].icon.Unload();
            }
            if (inventory[i].secondIcon != null)
            {
                inventory[i].secondIcon.Unload();
            }
        }
        inventory.Clear();
        currentObject = null;
        m_sceneScrolling = sceneScrolling;
        m_smooth = smooth;
        m_lastScene = null;
        m_lastX1K = -1;
        m_lastY1K = -1;
    }

    /// <summary>
    /// Writes two bools, the current object's identifier (empty when null), a four-byte item count,
    /// each item's identifier, the last scene's identifier (empty when null) and the two
    /// coordinates; Load reads exactly this sequence.
    /// </summary>
    public void Save(Stream stream)
    {
        G.WriteByteBool(stream, m_sceneScrolling);
        G.WriteByteBool(stream, m_smooth);
        G.WriteString(stream, currentObject == null ? string.Empty : currentObject.identifier);
        G.WriteFourBytes(stream, inventory.Count);
        for (int i = 0; i < inventory.Count; i++)
        {
            G.WriteString(stream, inventory[i].identifier);
        }
        G.WriteString(stream, m_lastScene == null ? string.Empty : m_lastScene.identifier);
        G.WriteFourBytes(stream, m_lastX1K);
        G.WriteFourBytes(stream, m_lastY1K);
    }

    /// <summary>
    /// Items are appended through AddItem, so duplicates and identifiers that FindObject resolves
    /// to null are skipped. Each restored item gets its sprites loaded unless m_skipItemIcons is set.
    /// </summary>
    public void Load(Asset asset)
    {
        m_sceneScrolling = asset.ReadDataBool();
        m_smooth = asset.ReadDataBool();
        currentObject = G.gameReference.FindObject(asset.ReadDataString());
        int num = asset.ReadDataInt32();
        for (int i = 0; i < num; i++)
        {
            AddItem(G.gameReference.FindObject(asset.ReadDataString()));
        }
        m_lastScene = G.gameReference.FindScene(asset.ReadDataString());
        m_lastX1K = asset.ReadDataInt32();
        m_lastY1K = asset.ReadDataInt32();
    }

    public void Read()
    {
    }

    public void Unload()
    {
        m_itemScroll = 0;
    }

    public bool HasNoIdentifier()
    {
        return identifier == string.Empty;
    }

    /// <summary>
    /// Ignores null and items already held. The graphic asset is opened on every call and closed
    /// after both sprites are read; if G.LoadAsset returns null, the item is still added but its
    /// sprites stay unloaded.
    /// </summary>
    public void AddItem(Obj obj)
    {
        if (obj != null && inventory.IndexOf(obj) == -1)
        {
            inventory.Add(obj);
            if (!m_skipItemIcons)
            {
                Asset asset = G.LoadAsset(G.graphicPath);
                if (asset != null)
                {
                    if (obj.icon != null)
                    {
                        obj.icon.Read(asset);
                    }
                    if (obj.secondIcon != null)
                    {
                        obj.secondIcon.Read(asset);
                    }
                    asset.Close();
                }
            }
        }
    }

    /// <summary>
    /// Removal can leave m_itemScroll past the last full page, so ClampItemScroll re-clamps it before the sprites are
    /// released; an item not held changes nothing.
    /// </summary>
    public void RemoveItem(Obj obj)
    {
        int num = inventory.IndexOf(obj);
        if (num != -1)
        {
            inventory.RemoveAt(num);
            ClampItemScroll();
            if (!m_skipItemIcons)
            {
                if (obj.icon != null)
                {
                    obj.icon.Unload();
                }
                if (obj.secondIcon != null)
                {
                    obj.secondIcon.Unload();
                }
            }
        }
    }

    public bool HasItem(Obj obj)
    {
        return obj != null && inventory.IndexOf(obj) != -1;
    }

    /// <summary>
    /// itemCellCount serves as the number of item cells. When the items fit, the offset is 0;
    /// otherwise it is capped at items minus cells. Example: 4 cells and 6 items give num -2, so an
    /// offset of 3 drops to 2 and items 2 to 5 are shown. A negative offset becomes 0.
    /// </summary>
    public void ClampItemScroll()
    {
        if (m_itemScroll < 0)
        {
            m_itemScroll = 0;
        }
        else
        {
            int num = G.gameReference.itemCellCount - inventory.Count;
            if (num >= 0)
            {
                m_itemScroll = 0;
            }
            else if (m_itemScroll > -num)
            {
                m_itemScroll = inventory.Count - G.gameReference.itemCellCount;
            }
        }
    }

    /// <summary>
    /// Returns null when the bar is hidden or the point lies outside screenArea. Cell i is
    /// inventoryCells[i + 1] and holds item m_itemScroll + i, and the loop stops when items run out, so
    /// empty cells return null. Example: with m_itemScroll = 2, a click in inventoryCells[2] returns
    /// item 3.
    /// </summary>
    public Obj GetItemAt(int xView, int yView)
    {
        if (!G.gameReference.isInventoryItemBarVisible)
        {
            return null;
        }
        if (!G.gameReference.screenArea.Contains(xView, yView))
        {
            return null;
        }
        int num = m_itemScroll;
        for (int i = 0; i < G.gameReference.itemCellCount; i++)
        {
            if (num >= inventory.Count)
            {
                break;
            }
            Rectangle rectangle = G.gameReference.inventoryCells[i + 1];
            if (rectangle.Contains(xView, yView))
            {
                return inventory[num];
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

    /// <summary>
    /// Items go into cells 1 to itemCellCount, and other players' icon sprites go into cells from
    /// itemCellCount + 2 on.
    /// </summary>
    public void Draw()
    {
        if (!G.gameReference.isInventoryItemBarVisible)
        {
            return;
        }
        int num = m_itemScroll;
        for (int i = 0; i < G.gameReference.itemCellCount; i++)
        {
            if (num >= inventory.Count)
            {
                break;
            }
            Obj o = inventory[num];
            if (o != null && o.icon != null && o.icon.spriteMaterial != null)
            {
                G.graphicDevice.DrawSprite(o.icon.spriteMaterial, G.gameReference.inventoryCells[i + 1], 1f);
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
            if (player != null && player.icon != null && player.icon.spriteMaterial != null)
            {
                G.graphicDevice.DrawSprite(player.icon.spriteMaterial, G.gameReference.inventoryCells[num2], 1f);
            }
            num2++;
        }
    }
}
