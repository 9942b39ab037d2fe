using System;
using System.Collections.Generic;

/// <summary>An object placed on a level's grid.</summary>
public class MapObject
{
    public int id;
    public int x;
    public int y;
    public int type;
}

/// <summary>An editor level: a map of width columns by 23 rows holding one object a cell, its
/// settings and the links between warps. Cell (x, y) is world (x - 4, 2 - y).</summary>
public class Level_EX
{
    public const int height = 23;
    public int width;
    public int nTerrain;
    public float fGravity;
    public float fDrag;
    public int nCloneCount;
    public int[] nInkAmount = new int[6];
    public bool[] bActiveInk = new bool[6];
    public int nFoxDirection;
    public List<MapObject> objects = new List<MapObject>();
    /// <summary>Each link: { id1, x1, y1, id2, x2, y2 }.</summary>
    public List<int[]> warpLinks = new List<int[]>();
    private int nextId;

    public void Init()
    {
        width = 45;
        nTerrain = 0;
        fGravity = 1f;
        fDrag = 0f;
        nCloneCount = 0;
        for (int i = 0; i < 6; i++)
        {
            nInkAmount[i] = 0;
            bActiveInk[i] = true;
        }
        nFoxDirection = 0;
        objects.Clear();
        warpLinks.Clear();
        nextId = 0;
    }

    /// <summary>Keeps the width within 45 to 135.</summary>
    public void setWidth(int w)
    {
        width = Math.Clamp(w, 45, 135);
    }

    public bool PlayerExists()
    {
        return objects.Exists(o => o.type == (int)Global.MapObjectType.PLAYER);
    }

    /// <summary>Returns the new object's id, or -1 when the cell is outside the map or taken, the type
    /// is a tool rather than an object, or a second player is asked for.</summary>
    public int addObject(int x, int y, int type)
    {
        if (x < 0 || x >= width || y < 0 || y >= height || type < 0)
            return -1;
        if (type == (int)Global.MapObjectType.ERASER || type == (int)Global.MapObjectType.LINK_WARPS)
            return -1;
        if ((type == (int)Global.MapObjectType.PLAYER && PlayerExists()) || objects.Exists(o => o.x == x && o.y == y))
            return -1;
        MapObject mo = new MapObject { id = nextId++, x = x, y = y, type = type };
        objects.Add(mo);
        return mo.id;
    }

    public void removeObject(int x, int y, int type)
    {
        MapObject mo = FindObject_type(x, y, type);
        if (mo == null)
            return;
        objects.Remove(mo);
        RemoveWarpLink(mo.id);
    }

    public MapObject FindObject_type(int x, int y, int type)
    {
        return objects.Find(o => o.x == x && o.y == y && o.type == type);
    }

    public MapObject FindObject_id(int x, int y, int id)
    {
        return objects.Find(o => o.x == x && o.y == y && o.id == id);
    }

    /// <summary>a and b are { x, y, id }.</summary>
    public void LinkObjects(int[] a, int[] b)
    {
        AddWarpLink(a[2], a[0], a[1], b[2], b[0], b[1]);
    }

    public void AddWarpLink(int id1, int x1, int y1, int id2, int x2, int y2)
    {
        warpLinks.Add(new int[] { id1, x1, y1, id2, x2, y2 });
    }

    /// <summary>Removes every link that has the object at either end.</summary>
    public void RemoveWarpLink(int id)
    {
        warpLinks.RemoveAll(l => l[0] == id || l[3] == id);
    }

    public List<int[]> GetAllWarpLinks(int id)
    {
        return warpLinks.FindAll(l => l[0] == id || l[3] == id);
    }
}
