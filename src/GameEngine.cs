using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays out a level's objects in the scene. In the editor a placed object is tappable and
/// named "<type name>_<type>"; in play the player is "Player(Clone)".</summary>
public class GameEngine : MonoBehaviour
{
    /// <summary>The popup stack of GameScene.</summary>
    public static List<GameObject> loadedObjects = new List<GameObject>();
    /// <summary>Stars taken in this level.</summary>
    public static List<GameObject> nStars = new List<GameObject>();
    public static bool bStrokeErase;
    public static bool bTutorial;
    public static List<GameObject> gMapObjects = new List<GameObject>();
    /// <summary>Placed warp entries and exits.</summary>
    public static List<GameObject> triggerMap = new List<GameObject>();
    public static GameObject Fox;
    public static GameObject FoxFire;

    void Start()
    {
        loadedObjects.Clear();
        nStars.Clear();
        bTutorial = false;
        if (Global.activeLevel != null)
            loadlayout(Global.activeLevel);
    }

    /// <summary>The stroke eraser button switches erasing of ink strokes on and off.</summary>
    public void ToggleStrokeErase()
    {
        bStrokeErase = !bStrokeErase;
    }

    public static void RemoveStroke(string name, int id)
    {
        GameObject stroke = GameObject.Find(name + "_" + id);
        if (stroke != null)
            Destroy(stroke);
    }

    public static void loadlayout(Level_EX level)
    {
        gMapObjects.Clear();
        triggerMap.Clear();
        foreach (MapObject mo in level.objects)
            PlaceObject(mo.type, mo.x - 4, 2 - mo.y);
        if (Fox != null && level.nFoxDirection != 0)
            Fox.transform.localScale = new Vector3(0.8f * level.nFoxDirection, 0.8f, 1);
    }

    /// <summary>Places an object of a type at world (x, y); a player brings its foxfire.</summary>
    public static void PlaceObject(int type, int x, int y)
    {
        GameObject go;
        if (type == (int)Global.MapObjectType.PLAYER)
        {
            go = (GameObject)Instantiate(Resources.Load("Prefabs/Player"));
            Fox = go;
            FoxFire = (GameObject)Instantiate(Resources.Load("Prefabs/FoxFire"));
            FoxFire.transform.position = new Vector3(x, y, 0);
        }
        else
        {
            string typeName = Enum.IsDefined(typeof(Global.MapObjectType), type) ? ((Global.MapObjectType)type).ToString().Replace("_", "") : "Object";
            go = new GameObject(typeName);
            go.AddComponent<SpriteRenderer>();
            gMapObjects.Add(go);
            if (type == (int)Global.MapObjectType.WARP_ENT || type == (int)Global.MapObjectType.WARP_OUT)
                triggerMap.Add(go);
        }
        go.transform.position = new Vector3(x, y, 0);

        if (Global.nMode == Global.Mode.MapEditor_Edit || Global.nMode == Global.Mode.MapEditor_Edit_Camera)
        {
            go.name = (type == (int)Global.MapObjectType.PLAYER ? "Player" : go.name) + "_" + type;
            // The object covers its grid cell, which lies right of and below its position.
            go.AddComponent<BoxCollider2D>().offset = new Vector2(0.5f, -0.5f);
            go.AddComponent<Destroy>();
        }
    }
}
