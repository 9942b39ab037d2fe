/*
 * Runs a level editor scene. Each frame it reads the pointer, converts the pointer's world
 * position to a grid cell, and writes each placed object into Global.activeLevel and, through
 * GameEngine, into the scene. Tool buttons set Global.btnname and call ToggleEditObject, which
 * turns that name into Global.btnSelected and a cursor image; Update_Editor then acts on
 * btnSelected. Settings controls edit the level's width, gravity, drag, clone count, ink amounts
 * and background, and a width change is applied by reloading the scene. Warp links are picked
 * through methods that take world positions and are drawn as line arrows, with shared state kept
 * in static fields and Global, which keep their values across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// Edits one level at a time, always Global.activeLevel. Every placement, link or setting change is
/// written to that object right away, so TogglePlay and Save use whatever it holds at that moment.
/// </summary>
public class MapEditor : MonoBehaviour
{
	public Texture2D[] cursorTexture = new Texture2D[9];
	/// <summary>
	/// Pixel offset inside the cursor texture that marks the click point. ToggleEditObject sets it
	/// for each tool before it calls Cursor.SetCursor, and TogglePlayer reuses the last value.
	/// </summary>
	public Vector2 hotSpot;

	/// <summary>
	/// setValue_temp reads these by position: 0 to 5 hold the six ink inputs, 6 the clone input and
	/// 7 the width input.
	/// </summary>
	public UIButton[] buttons = new UIButton[8];
	public UISprite terrainButton;
	public GameObject terrainList;

	public GameObject GridButton;

	/// <summary>
	/// False while the terrain list is open, so clicks on the list don't place objects;
	/// ToggleTerrains clears it and PopupClose sets it again.
	/// </summary>
	private bool bDraw = true;
	private bool bGrid = true;

	/// <summary>
	/// While true, Update_Editor returns before any placement code, so the pointer places nothing.
	/// It is set only by the eraser tool and by PopupClose when the eraser was the last tool.
	/// </summary>
	public static bool bErase = false;
	
	public UILabel txt_Gravity;
	public UILabel txt_Drag;

	public UILabel txt_Map;

	/// <summary>
	/// Index into backGrounds of the visible background, mirrored into Global.activeLevel.nTerrain.
	/// It must stay between 0 and backGrounds.Length - 1 for ToggleMap to work.
	/// </summary>
	private static int mapNum;
	public GameObject[] backGrounds;

	private AudioSource audiosource;

	public Camera LevelCam;
	public GameObject settings;

	public UISlider slider_mapsize;
	public UISlider slider_gravity;
	public UISlider slider_resistance;
	public UISlider slider_clones;

	public UILabel label_mapsize;
	public UILabel label_gravity;
	public UILabel label_resistance;
	public UILabel label_clones;

	public UILabel[] inklabels;

	public UIButton linkWarp;
	public Transform linkArrow;
	public List<Transform> linkArrows = new List<Transform>();
	/// <summary>
	/// Source warp for link editing, stored as {map_x, map_y, object id}. ShowWarpLinks_Type sets
	/// it and EndWarpLink reads it.
	/// </summary>
	public static int[] selectedWarp;

	private Collider2D col;
	private TouchScreenKeyboard keyboard;
	private bool bUserInput;

	/// <summary>
	/// startmove, lastpos and Campos carry a camera drag from one frame to the next in
	/// Update_Camera.
	/// </summary>
	private bool startmove;
	private Vector3 lastpos;
	private Vector3 Campos;
	/// <summary>
	/// Rightmost camera x, kept as level width - 27. A width of 45 gives 18, which equals the left
	/// limit, so the camera cannot pan; a width of 90 allows x from 18 to 63.
	/// </summary>
	private float x_bound;

	/// <summary>
	/// Span of the map-size slider. Widths map to 45 + slider * 90, so the slider covers 45 to 135.
	/// The 45 offset comes from maxMapSize / 2 in integer division.
	/// </summary>
	private static int maxMapSize = 90;

	/// <summary>
	/// The gravity slider has 25 steps of 0.1 on each side of zero, so gravity runs from -2.5 to
	/// 2.5 and zero sits at slider value 0.5. Resistance uses the same layout.
	/// </summary>
	private static int gravityRange = 25;
	private static float fgravity_incr = 0.1f;
	private static int resistRange = 25;
	private static float fresist_incr = 0.1f;
	private static int maxClones = 9;

	public static bool bPlayerPlaced = false;
	/// <summary>
	/// Set by the static ObjectDestroyed when the player object is removed. The next Update_Editor
	/// destroys GameEngine.FoxFire and clears the flag.
	/// </summary>
	private static bool bPlayerDestroyed = false;
	/// <summary>
	/// Width picked on the settings slider but not yet applied. ToggleSettings compares it with the
	/// level's width when the panel closes and reloads the scene if they differ.
	/// </summary>
	private int mapsize = 45;

	/// <summary>
	/// True while a block drag is under way. Update_Editor then places at the pointer every frame
	/// until the mouse button is released.
	/// </summary>
	public static bool bDrag = false;
	
	/// <summary>
	/// Read and cleared by the next Update_Editor. A cursor type of 0 restores the default cursor,
	/// and any other value re-runs ToggleEditObject for the current Global.btnname.
	/// </summary>
	public static bool bCursorChanged = false;
	public static int nCursorType = 1;

	private float perspectiveZoomSpeed = 0.5f;
    private float orthoZoomSpeed = 0.1f;

    /// <summary>
    /// Pending link endpoints as {map_x, map_y, object id}. InitiateLink compares link_1 with
    /// null_link by reference, so only the shared null_link array counts as "no first endpoint",
    /// not a copy holding the same values.
    /// </summary>
    private static int[] link_1 = null_link;
    private static int[] link_2 = null_link;
    private static int[] null_link = new int[3] { -99, -99, -99 };
	
	/// <summary>
	/// Order matters here. The level must exist before InitiateMapSettings reads it, and mapNum
	/// must be read from the level before ToggleMap uses it.
	/// </summary>
	void Start()
	{
        bDraw = true;

		// Arriving from NewMap, a blank Level_EX is created and the mode moves on to Edit, so
		// Update runs the editor from the first frame and the settings panel opens for the new
		// map.
		if (Global.nMode == Global.Mode.MapEditor_New)
		{
			Global.activeLevel = new Level_EX();
			Global.activeLevel.Init();
			Global.nMode = Global.Mode.MapEditor_Edit;
			settings.SetActive(true);
		}

		InitiateMapSettings();

		// Spawns scene objects for everything already in the level, so a loaded map or a map
		// rebuilt after a width change shows its contents.
		GameEngine.loadlayout(Global.activeLevel);
		terrainButton.spriteName = "Brick";
		terrainButton.MakePixelPerfect();
		terrainList.SetActive(false);
		mapNum = Global.activeLevel.nTerrain;
		ToggleMap();

		audiosource = GetComponent<AudioSource>();
		x_bound = Global.activeLevel.width - 27;
	}


	/// <summary>
	/// Pushes the level's values into the sliders and labels using the inverse of the Change*
	/// formulas. Width 90 gives (90 - 45) / 90 = 0.5, gravity 1.0 gives (10 + 25) / 50 = 0.7, and 3
	/// clones give 3 / 9, about 0.33.
	/// </summary>
	void InitiateMapSettings()
	{
		mapsize = Global.activeLevel.width;
		slider_mapsize.value = (float)(Global.activeLevel.width - MapEditor.maxMapSize / 2) / (float)(MapEditor.maxMapSize);
		label_mapsize.text = Global.activeLevel.width.ToString();

		slider_gravity.value = (Global.activeLevel.fGravity / MapEditor.fgravity_incr + MapEditor.gravityRange) / (MapEditor.gravityRange * 2);
		label_gravity.text = Global.activeLevel.fGravity.ToString();

		slider_resistance.value = (Global.activeLevel.fDrag / MapEditor.fresist_incr + MapEditor.resistRange) / (MapEditor.resistRange * 2);
		label_resistance.text = Global.activeLevel.fDrag.ToString();

		slider_clones.value = (float)(Global.activeLevel.nCloneCount) / (float)(MapEditor.maxClones);
		label_clones.text = Global.activeLevel.nCloneCount.ToString();

		// Fills the six ink labels, so both inklabels and nInkAmount need at least six entries.
		for(int i = 0; i < 6; i++)
		{
			inklabels[i].text = Global.activeLevel.nInkAmount[i].ToString();
		}
	}

	/// <summary>
	/// Called each frame in Edit mode. It handles deferred work first, then leaves early on
	/// multi-touch, while drawing is off, in eraser mode, over UI, or outside the grid. What is
	/// left is routed by Global.btnSelected: link mode, no tool (-1), a block drag in progress, or
	/// a click with a placement tool.
	/// </summary>
	void Update_Editor()
	{
		if(bPlayerDestroyed)
		{
			Destroy(GameEngine.FoxFire.gameObject);
			bPlayerDestroyed = false;
		}
				
		if(bCursorChanged)
		{
			if(nCursorType == 0)
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
			else
				ToggleEditObject();
			bCursorChanged = false;
		}

		// The deferred destroy and the cursor refresh above run even when this check leaves early,
		// so they are never skipped while the terrain list is open or the eraser is active.
		if(Input.touchCount > 1 || !bDraw || bErase)
			return;

        // x and y are cast toward zero, so world (3.7, -5.2) becomes (3, -5). They are used for
        // the scene object, and the map_x and map_y derived from them are used for the level data.
        Vector3 mouseposition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        int x = (int)mouseposition.x;
		int y = (int)mouseposition.y;

		
		//If cursor is over GUI, skip everything
		if(SystemInfo.deviceType == DeviceType.Desktop)
		{
			if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) 
				return;
		}
		else
		{
			// On touch devices a frame with no touch places nothing, and the UI check uses the
			// first finger's id.
			if(Input.touchCount == 0 || UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) 
				return;
		}

		//Normalize x, y to map_x, map_y respectively
		int map_x = x + 4;
		// The grid's row 0 is at world y 2 and rows grow downward, while column 0 is at world x
		// -4. World cell (3, -5) becomes map (7, 7).
		int map_y = -y + 2;
		
		//Out of bound
		if(map_y < 0 || map_y >= 23 || map_x < 0 || map_x >= Global.activeLevel.width)
			return;
		
		//Link objects
		if(Global.btnSelected == (int)Global.MapObjectType.LINK_WARPS)
		{
			linkWarp.gameObject.SetActive(false);
			if(Input.GetMouseButtonDown(0))
			{
				Debug.Log(string.Format("Link Mode Start: {0}, {1}",map_x,map_y));
			}
		}
		//No edit mode
		else if(Global.btnSelected == -1)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Vector2 mousePos2D = new Vector2(mouseposition.x, mouseposition.y);
				// A zero-direction raycast only reports a collider under the point. With no tool
				// selected, clicking empty space hides the link button and the drawn warp arrows.
				RaycastHit2D hit = Physics2D.Raycast (mousePos2D, Vector2.zero);
				if(hit.collider == null)
				{
					linkWarp.gameObject.SetActive(false);
					HideWarpLinks();
				}
			}
		}
		//Exists a selected object, in edit mode
		else if(MapEditor.bDrag)
		{
			// Runs every frame during the drag, so a block lands in each cell the pointer crosses
			// until the button comes up.
			PlaceObject_edit(x, y, map_x, map_y);
			if(Input.GetMouseButtonUp(0))
			{
				MapEditor.bDrag = false;
			}
		}
		else
		{
			//On mouse clicked
			if(Input.GetMouseButtonDown(0))
			{
				Vector2 mousePos2D = new Vector2(mouseposition.x, mouseposition.y);
				// Placement goes ahead on empty space or on any collider outside layer 5, Unity's
				// built-in UI layer, so clicks on UI colliders don't place objects.
				RaycastHit2D hit = Physics2D.Raycast (mousePos2D, Vector2.zero);
				if(hit.collider == null)
				{
					PlaceObject_edit(x, y, map_x, map_y);
				}
				else if(hit.collider.gameObject.layer != 5)
				{
					PlaceObject_edit(x, y, map_x, map_y);
				}



				// Warp entrances and exits drop the tool after one placement, so each warp needs
				// the tool picked again. The cursor goes back to default to show this.
				if(Global.btnSelected == (int)Global.MapObjectType.WARP_ENT || Global.btnSelected == (int)Global.MapObjectType.WARP_OUT)
				{	
					Global.btnSelected = -1; //exit current edit mode
					Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
				}

				linkWarp.gameObject.SetActive(false);
				HideWarpLinks();
			}
		}
	}

	/// <summary>
	/// Writes to the level before the scene. When addObject returns -1 nothing is drawn, so the
	/// scene never shows an object the level doesn't hold. Only a placed block starts a drag.
	/// </summary>
	void PlaceObject_edit(int x, int y, int map_x, int map_y)
	{
        if(Global.btnSelected == (int)Global.MapObjectType.PLAYER)
		{
			// A player is only placed when the level has none. Later clicks with the player tool
			// are ignored until ObjectDestroyed removes it.
			if(!Global.activeLevel.PlayerExists())
			{
				if(Global.activeLevel.addObject(map_x, map_y, Global.btnSelected) == -1)
					return;
				GameEngine.PlaceObject(Global.btnSelected, x, y);
			}
		}
		else
		{
			if(Global.activeLevel.addObject(map_x, map_y, Global.btnSelected) == -1)
				return;

			if(Global.btnSelected == (int)Global.MapObjectType.BLOCK)
				MapEditor.bDrag = true;
			
			GameEngine.PlaceObject(Global.btnSelected, x, y);
		}
	}

	/// <summary>
	/// Dispatches by Global.nMode. Edit runs placement and Edit_Camera runs panning; in any other
	/// mode this component does nothing each frame.
	/// </summary>
	void Update ()
	{
		if(Global.nMode == Global.Mode.MapEditor_Edit)
		{
				// Completes a Save that was waiting for a user name from the on-screen keyboard.
				// It stores the name in Global and PlayerPrefs and then saves again, now with a
				// non-empty id.
				if(bUserInput && keyboard.done)
				{
						bUserInput = false;
						Global.sUserID = keyboard.text;
						PlayerPrefs.SetString("UserID", Global.sUserID);

						Debug.Log("UserID : " + Global.sUserID);
						Save();
				}
				Update_Editor();
		}
		else if(Global.nMode == Global.Mode.MapEditor_Edit_Camera)
		{
				Update_Camera();
		}
	}

	/// <summary>
	/// Clears the level and reloads the scene in MapEditor_New mode; Start then builds the empty
	/// level.
	/// </summary>
	public void NewMap()
	{
		Global.activeLevel = null;
		Global.sCurrentFile = "None";
		Global.nMode = Global.Mode.MapEditor_New;
		SceneManager.LoadScene("MapEditor");
	}

	/* Linked objects */
	public static void InitiateLink(Vector3 position, int type)
	{
        // Converts a world position to the grid cell used by the level data, the same row rule as
        // in Update_Editor.
        int y = -(int)position.y + 2;
        int x = (int)(position.x + 4);
        MapObject obj = Global.activeLevel.FindObject_type(x, y, type);

		if(obj != null)
		{
            if(link_1 == null_link)
			{
                link_1 = new int[] { x, y, obj.id };
				Debug.Log(string.Format("Link 1({0}, {1}) - Type : {2}, id: {3}", x, y, type, obj.id));
            }
			else
			{
				link_2 = new int[] { x, y, obj.id };
				Debug.Log(string.Format("Link 2({0}, {1}) - Type : {2}, id: {3}", x, y, type, obj.id));

				Global.activeLevel.LinkObjects(link_1, link_2);

				link_1 = null_link;
				link_2 = null_link;
            }
		}
	}

	/// <summary>
	/// Removes the object from the level data at the grid cell of the given world position. For the
	/// player it also flags FoxFire to be destroyed on the next editor frame.
	/// </summary>
	public static void ObjectDestroyed(Vector3 position, int type)
	{
        int y = -(int)position.y + 2;
		int x = (int)(position.x + 4);
        
		if(type == (int)Global.MapObjectType.PLAYER)
			bPlayerDestroyed = true;
        
		Global.activeLevel.removeObject(x, y, type);
	}


	/// <summary>
	/// Steps drag by 0.1 per press. Any button not named "MinusDrag" adds, and no limit is applied
	/// here.
	/// </summary>
	public void ModifyDrag(GameObject pressed)
	{
		if(pressed.gameObject.name == "MinusDrag")
		{
			Global.activeLevel.fDrag -= 0.1f;
		}
		else
		{
			Global.activeLevel.fDrag += 0.1f;
		}

		txt_Drag.text = Global.activeLevel.fDrag.ToString();
	}

	/// <summary>
	/// Same 0.1 step as ModifyDrag but for gravity. Unlike ChangeGravity, it does not move the
	/// slider.
	/// </summary>
	public void ModifyGravity(GameObject pressed)
	{
		if(pressed.gameObject.name == "MinusGravity")
		{
			Global.activeLevel.fGravity -= 0.1f;
		}
		else
		{
			Global.activeLevel.fGravity += 0.1f;
		}
		
		txt_Gravity.text = Global.activeLevel.fGravity.ToString();
	}

	/// <summary>
	/// Steps through backgrounds and stops at both ends: mapNum stays between 0 and
	/// backGrounds.Length - 1. The new index is stored in the level before ToggleMap shows it.
	/// </summary>
	public void ModifyMap(GameObject pressed)
	{
		if(pressed.gameObject.name == "MinusMap")
		{
			if(mapNum > 0)
				mapNum--;						
		}
		else
		{
			if(mapNum >= 0 && mapNum < (backGrounds.Length - 1))
				mapNum++;
		}

		Global.activeLevel.nTerrain = mapNum;
		ToggleMap();
		txt_Map.text = mapNum.ToString();
		
	}

	/// <summary>
	/// The button name carries a 1-based number after the first underscore, so a name of the form
	/// x_4 selects mapNum 3. A name without that part makes parsed[1] or int.Parse throw.
	/// </summary>
	public void ChangeBackground(GameObject pressed)
	{
		string[] parsed = pressed.name.Split('_');
		mapNum = int.Parse(parsed[1]) - 1;

		Global.activeLevel.nTerrain = mapNum;
		ToggleMap();
		txt_Map.text = mapNum.ToString();

		//Preferred physics settings per background
		switch(mapNum)
		{
		case 3:
			Global.activeLevel.fGravity = 0.3f;
			Global.activeLevel.fDrag = 0.5f;
			break;

		case 4:
			Global.activeLevel.fGravity = 0.0f;
			Global.activeLevel.fDrag = 0.0f;
			break;

		case 8:
			Global.activeLevel.fGravity = 0.3f;
			Global.activeLevel.fDrag = 0.5f;
			break;

		case 9:
			Global.activeLevel.fGravity = 0.0f;
			Global.activeLevel.fDrag = 0.0f;
			break;

		
		default:
			Global.activeLevel.fGravity = 1.0f;
			Global.activeLevel.fDrag = 0.0f;
			break;
		}
		
		// Moves the sliders to the preset values with InitiateMapSettings' formula. Gravity 0.3
		// gives (3 + 25) / 50 = 0.56, and drag 0.5 gives (5 + 25) / 50 = 0.6.
		slider_gravity.value = (Global.activeLevel.fGravity / MapEditor.fgravity_incr + MapEditor.gravityRange) / (MapEditor.gravityRange * 2);
		label_gravity.text = Global.activeLevel.fGravity.ToString();

		slider_resistance.value = (Global.activeLevel.fDrag / MapEditor.fresist_incr + MapEditor.resistRange) / (MapEditor.resistRange * 2);
		label_resistance.text = Global.activeLevel.fDrag.ToString();
	}

	/// <summary>
	/// Hides every background, then shows the one at mapNum, so exactly one is active afterward.
	/// </summary>
	void ToggleMap()
	{
		for(int i = 0; i < backGrounds.Length; i++)
			backGrounds[i].SetActive(false);
		backGrounds[mapNum].SetActive(true);
	}

	
	/// <summary>
	/// Maps Global.btnname to a tool. Each case sets Global.btnSelected and a cursor hotspot, and
	/// most also set the preview sprite on terrainButton. Any open link arrows and the eraser state
	/// are cleared first. A name with no case leaves the previous tool selected.
	/// </summary>
	public void ToggleEditObject()
	{
		bErase = false;
		HideWarpLinks();
        linkWarp.gameObject.SetActive(false);
		
		switch(Global.btnname)
        {
	        case "TogglePlayer":
				// With a player already placed, this button flips its facing rather than selecting
				// a tool. A direction of 0 becomes 1, and otherwise the sign flips between 1 and
				// -1.
				if(Global.activeLevel.PlayerExists())
				{
					if(Global.activeLevel.nFoxDirection == 0)
					{
						Global.activeLevel.nFoxDirection = 1;	
                    }
					else
						Global.activeLevel.nFoxDirection *= -1;

					// A negative x scale mirrors the player sprite; 0.8 is the size the sprite is
					// shown at.
					GameEngine.Fox.transform.localScale = new Vector3(0.8f * Global.activeLevel.nFoxDirection, 0.8f, 1);
				}
				else
				{
					Global.btnSelected = (int)Global.MapObjectType.PLAYER;
					hotSpot = new Vector2(23.5f, 23.5f);
				}
	            
	            break;
	         case "ToggleBlock":
				Global.btnSelected = (int)Global.MapObjectType.BLOCK;
				hotSpot = new Vector2(17, 22.5f);
				
				terrainButton.spriteName = "Brick";
				terrainButton.MakePixelPerfect();

				// Clears any rotation left on the preview button, so the brick icon shows upright.
				terrainButton.transform.eulerAngles = new Vector3(0,0,0);

			break;
			
			case "ToggleBluePortal":
				Global.btnSelected = (int)Global.MapObjectType.WARP_BLUE;
				hotSpot = new Vector2(23.5f, 23.5f);
			break;

			case "ToggleStar":
				Global.btnSelected = (int)Global.MapObjectType.STAR;
				hotSpot = new Vector2(23.5f, 23.5f);
			break;
			
			case "ToggleEraser":
				Global.btnSelected = (int)Global.MapObjectType.ERASER;
				hotSpot = new Vector2(10, 15.5f);
				// Set after the reset at the top of this method, so the eraser is the only tool
				// that leaves bErase on.
				bErase = true;
			break;

			case "spike_up":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_UP;
				hotSpot = new Vector2(32, 16);

				terrainButton.spriteName = "Cursor_spike_up";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_right":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_RIGHT;
				hotSpot = new Vector2(16, 32);

				terrainButton.spriteName = "Cursor_spike_right";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_down":                  
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_DOWN;
				hotSpot = new Vector2(32, 16);

				terrainButton.spriteName = "Cursor_spike_down";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_left":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_LEFT;
				hotSpot = new Vector2(16, 32);

				terrainButton.spriteName = "Cursor_spike_left";
				terrainButton.MakePixelPerfect();
			break;
			
			case "AngleBlock_Right":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_UPRIGHT;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Cursor_AngleBlock_Right";
				terrainButton.MakePixelPerfect();
			break;
			
			case "AngleBlock_Left":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_UPLEFT;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Cursor_AngleBlock_Left";
				terrainButton.MakePixelPerfect();
			break;
			
			case "AngleBlock_DownRight":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_DOWNRIGHT;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Cursor_AngleBlock_DownRight";
				terrainButton.MakePixelPerfect();
			break;
			
			case "AngleBlock_DownLeft":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_DOWNLEFT;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Cursor_AngleBlock_DownLeft";
				terrainButton.MakePixelPerfect();
			break;
			
			case "ToggleSpring":
				Global.btnSelected = (int)Global.MapObjectType.SPRING;
				hotSpot = new Vector2(64, 63);
			break;
			
			case "ToggleWarp_Enter":
				Global.btnSelected = (int)Global.MapObjectType.WARP_ENT;
				hotSpot = new Vector2(64, 63);
			break;
			
			case "ToggleWarp_Out":
				Global.btnSelected = (int)Global.MapObjectType.WARP_OUT;
				hotSpot = new Vector2(64, 63);
			break;

			case "spike_45":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_UPRIGHT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Cursor_spike_45";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_135":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_UPLEFT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Cursor_spike_135";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_225":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_DOWNLEFT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Cursor_spike_225";
				terrainButton.MakePixelPerfect();
			break;
			
			case "spike_315":
				Global.btnSelected = (int)Global.MapObjectType.SPIKE_DOWNRIGHT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Cursor_spike_315";
				terrainButton.MakePixelPerfect();
			break;
			
			case "air_spike":
				Global.btnSelected = (int)Global.MapObjectType.AIR_SPIKE;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Cursor_AirSpike";
				terrainButton.MakePixelPerfect();
			break;

			// Starts a new link pair. Any half-finished first endpoint from an earlier
			// InitiateLink is dropped.
			case "LinkObjects":
				Global.btnSelected = (int)Global.MapObjectType.LINK_WARPS;
				hotSpot = new Vector2(10,15.5f);

				link_1 = null_link;
                link_2 = null_link;

			break;

			case "ToggleGravity":
				Global.btnSelected = 22;
				hotSpot = new Vector2(64, 63);

				terrainButton.spriteName = "GravitySphere";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_1":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_LEFT;
				hotSpot = new Vector2(32, 32);

				terrainButton.spriteName = "Grass_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_2":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_RIGHT;
				hotSpot = new Vector2(50.5f, 24.5f);

				terrainButton.spriteName = "Grass_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_3":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_MIDDLE;
				hotSpot = new Vector2(26f, 30.5f);

				terrainButton.spriteName = "Grass_3";
				terrainButton.MakePixelPerfect();
			break;

			case "Bush_1":
				Global.btnSelected = (int)Global.MapObjectType.BUSH_TOP;
				hotSpot = new Vector2(44.5f, 36f);

				terrainButton.spriteName = "Bush_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Bush_2":
				Global.btnSelected = (int)Global.MapObjectType.BUSH_MID;
				hotSpot = new Vector2(95.0f, 22.0f);

				terrainButton.spriteName = "Bush_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Flower_1":
				Global.btnSelected = (int)Global.MapObjectType.FLOWERS_1;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Flower_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Flower_2":
				Global.btnSelected = (int)Global.MapObjectType.FLOWERS_2;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Flower_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Mushroom":
				Global.btnSelected = (int)Global.MapObjectType.MUSHROOM_1;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Mushroom";
				terrainButton.MakePixelPerfect();
			break;

			case "Rock_1":
				Global.btnSelected = (int)Global.MapObjectType.ROCK_1;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Rock_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Rock_2":
				Global.btnSelected = (int)Global.MapObjectType.ROCK_2;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Rock_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Vine_1":
				Global.btnSelected = (int)Global.MapObjectType.VINE_LEFTEND;
				hotSpot = new Vector2(17f, 29.5f);

				terrainButton.spriteName = "Vine_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Vine_2":
				Global.btnSelected = (int)Global.MapObjectType.VINE_RIGHTEND;
				hotSpot = new Vector2(47.5f, 18.5f);

				terrainButton.spriteName = "Vine_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Vine_3":
				Global.btnSelected = (int)Global.MapObjectType.VINE_MIDDLE;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Vine_3";
				terrainButton.MakePixelPerfect();
			break;

			case "Branch_1_Left":
				Global.btnSelected = (int)Global.MapObjectType.BRANCH_1_LEFT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Branch_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Branch_1_Right":
				Global.btnSelected = (int)Global.MapObjectType.BRANCH_1_RIGHT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Branch_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Branch_2_Left":
				Global.btnSelected = (int)Global.MapObjectType.BRANCH_2_LEFT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Branch_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Branch_2_Right":
				Global.btnSelected = (int)Global.MapObjectType.BRANCH_2_RIGHT;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "Branch_2";
				terrainButton.MakePixelPerfect();
			break;

			case "CliffRock":
				Global.btnSelected = (int)Global.MapObjectType.CLIFF_ROCK;
				hotSpot = new Vector2(32f, 32f);

				terrainButton.spriteName = "CliffRock";
				terrainButton.MakePixelPerfect();
			break;

			case "BlueStar":
				Global.btnSelected = 41;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Icon_BlueKey";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_1_45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_LEFT_UP;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Grass_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_1_-45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_LEFT_DOWN;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Grass_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_2_45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_RIGHT_UP;
				hotSpot = new Vector2(42.5f, 41.5f);

				terrainButton.spriteName = "Grass_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_2_-45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_RIGHT_DOWN;
				hotSpot = new Vector2(42.5f, 41.5f);

				terrainButton.spriteName = "Grass_2";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_3_45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_MIDDLE_UP;
				hotSpot = new Vector2(26f, 27f);

				terrainButton.spriteName = "Grass_3";
				terrainButton.MakePixelPerfect();
			break;

			case "Grass_3_-45":
				Global.btnSelected = (int)Global.MapObjectType.GRASS_MIDDLE_DOWN;
				hotSpot = new Vector2(26f, 27f);

				terrainButton.spriteName = "Grass_3";
				terrainButton.MakePixelPerfect();
			break;

			case "Flower_1_45":
				Global.btnSelected = (int)Global.MapObjectType.PLANTS_UP;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Flower_1";
				terrainButton.MakePixelPerfect();
			break;

			case "Flower_1_-45":
				Global.btnSelected = (int)Global.MapObjectType.PLANTS_DOWN;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Flower_1";
				terrainButton.MakePixelPerfect();
			break;

			case "CliffRock_1":
				Global.btnSelected = (int)Global.MapObjectType.CLIFF_ROCK_1;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "CliffRock_1";
				terrainButton.MakePixelPerfect();
			break;

			case "CliffGrass_Left":
				Global.btnSelected = (int)Global.MapObjectType.CLIFFGRASS_LEFT;
				hotSpot = new Vector2(22f, 31f);

				terrainButton.spriteName = "CliffGrass";
				terrainButton.MakePixelPerfect();
			break;

			case "CliffGrass_Right":
				Global.btnSelected = (int)Global.MapObjectType.CLIFFGRASS_RIGHT;
				hotSpot = new Vector2(22f, 31f);

				terrainButton.spriteName = "CliffGrass";
				terrainButton.MakePixelPerfect();
			break;

			case "Birds1":
				Global.btnSelected = (int)Global.MapObjectType.BIRDS_1;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Bird_Idle";
				terrainButton.MakePixelPerfect();
			break;

			case "Birds2":
				Global.btnSelected = (int)Global.MapObjectType.BIRDS_2;
				hotSpot = new Vector2(23.5f, 23.5f);

				terrainButton.spriteName = "Bird_Idle";
				terrainButton.MakePixelPerfect();
			break;

			case "Magnet":
				Global.btnSelected = (int)Global.MapObjectType.MAGNET;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "magnetic_temp";
			break;

			case "Shield":
				Global.btnSelected = (int)Global.MapObjectType.SHIELD;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "shield_temp";
			break;

			case "RestoreGravity":
				Global.btnSelected = (int)Global.MapObjectType.RESTORE_GRAVITY;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "restoregravity_temp";
			break;

			case "WaterJet_Horizontal_Right":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_H_RIGHT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Right";
			break;

			case "WaterJet_Horizontal_Left":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_H_LEFT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left";
			break;
			
			case "WaterJet_Vertical_Up":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_V_UP;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Up";
			break;
			
			case "WaterJet_Vertical_Down":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_V_DOWN;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Down";
			break;
			
			case "WaterOrb":
				Global.btnSelected = (int)Global.MapObjectType.WATER_ORB;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterOrb_1";
			break;

			case "WaterJet_Horizontal_Right_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_H_RIGHT_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Right_Off";
			break;
			
			case "WaterJet_Horizontal_Left_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_H_LEFT_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left_Off";
			break;
			
			case "WaterJet_Vertical_Up_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_V_UP_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Up_Off";
			break;
			
			case "WaterJet_Vertical_Down_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_V_DOWN_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Down_Off";
			break;

			case "WaterOrb2":
				Global.btnSelected = (int)Global.MapObjectType.WATER_ORB_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterOrb_2";
			break;

			case "RedStar":
				Global.btnSelected = (int)Global.MapObjectType.RED_STAR;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_RedStar";
			break;

			case "BlackStar":
				Global.btnSelected = (int)Global.MapObjectType.BLACK_STAR;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_BlackStar";
			break;

			case "WhiteBar_Vertical":
				Global.btnSelected = (int)Global.MapObjectType.WHITE_BAR_VERTICAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_Whitebar_1";
			break;

			case "WhiteBar_Horizontal":
				Global.btnSelected = (int)Global.MapObjectType.WHITE_BAR_HORIZONTAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_Whitebar_3";
			break;

			case "WhiteBar_DiagLeft":
				Global.btnSelected = (int)Global.MapObjectType.WHITE_BAR_DIAGONAL_LEFT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_Whitebar_4";
			break;

			case "WhiteBar_DiagRight":
				Global.btnSelected = (int)Global.MapObjectType.WHITE_BAR_DIAGONAL_RIGHT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_Whitebar_2";
			break;

			case "YellowBar_Vertical":
				Global.btnSelected = (int)Global.MapObjectType.YELLOW_BAR_VERTICAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_YellowBar_1";
			break;

			case "YellowBar_Horizontal":
				Global.btnSelected = (int)Global.MapObjectType.YELLOW_BAR_HORIZONTAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_YellowBar_3";
			break;

			case "YellowBar_DiagLeft":
				Global.btnSelected = (int)Global.MapObjectType.YELLOW_BAR_DIAGONAL_LEFT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_YellowBar_4";
			break;

			case "YellowBar_DiagRight":
				Global.btnSelected = (int)Global.MapObjectType.YELLOW_BAR_DIAGONAL_RIGHT;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_YellowBar_2";
			break;

			case "BarOrb":
				Global.btnSelected = (int)Global.MapObjectType.BAR_ORB;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "RotateBar";
			break;
			
			case "BrickCracked":
				Global.btnSelected = (int)Global.MapObjectType.BRICK_CRACKED_VERTICAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_CrackBrick_1";
			break;

			case "BrickCracked2":
				Global.btnSelected = (int)Global.MapObjectType.BRICK_CRACKED_HORIZONTAL;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_CrackBrick_2";
			break;

			case "ReviveStar":
				Global.btnSelected = (int)Global.MapObjectType.REVIVER;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "CleanseCircle";
			break;

			case "CeilingGrass_1":
				Global.btnSelected = (int)Global.MapObjectType.CEILING_GRASS_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "CeilingGrass_1";
			break;

			case "CeilingGrass_2":
				Global.btnSelected = (int)Global.MapObjectType.CEILING_GRASS_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "CeilingGrass_2";
			break;

			case "CeilingSeaWeed":
				Global.btnSelected = (int)Global.MapObjectType.CEILING_SEAWEED;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "CeilingSeaWeed";
			break;

			case "CliffRock_2":
				Global.btnSelected = (int)Global.MapObjectType.CLIFF_ROCK_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "CliffRock_2";
			break;

			case "Coral_1":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_1";
			break;

			case "Coral_2":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_2";
			break;

			case "Coral_3":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_3";
			break;

			case "Coral_4":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_4;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_4";
			break;

			case "Coral_5":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_5;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_5";
			break;

			case "Coral_6":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_6;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_6";
			break;

			case "Coral_7":
				Global.btnSelected = (int)Global.MapObjectType.CORAL_7;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Coral_7";
			break;

			case "LightFlower_1":
				Global.btnSelected = (int)Global.MapObjectType.LIGHT_FLOWER_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "LightFlower_1";
			break;

			case "LightFlower_2":
				Global.btnSelected = (int)Global.MapObjectType.LIGHT_FLOWER_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "LightFlower_2";
			break;

			case "LightFlower_3":
				Global.btnSelected = (int)Global.MapObjectType.LIGHT_FLOWER_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "LightFlower_3";
			break;

			case "Rock_3":
				Global.btnSelected = (int)Global.MapObjectType.ROCK_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Rock_3";
			break;

			case "Rock_4":
				Global.btnSelected = (int)Global.MapObjectType.ROCK_4;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Rock_4";
			break;

			case "Rock_5":
				Global.btnSelected = (int)Global.MapObjectType.ROCK_5;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Rock_5";
			break;

			case "Root_1":
				Global.btnSelected = (int)Global.MapObjectType.ROOT_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Root_1";
			break;

			case "Root_2":
				Global.btnSelected = (int)Global.MapObjectType.ROOT_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Root_2";
			break;

			case "Root_Grass_1":
				Global.btnSelected = (int)Global.MapObjectType.ROOT_GRASS_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Root_Grass_1";
			break;

			case "Sea_Rock_1":
				Global.btnSelected = (int)Global.MapObjectType.SEA_ROCK_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Sea_Rock_1";
			break;

			case "Sea_Rock_2":
				Global.btnSelected = (int)Global.MapObjectType.SEA_ROCK_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Sea_Rock_2";
			break;

			case "Sea_Rock_3":
				Global.btnSelected = (int)Global.MapObjectType.SEA_ROCK_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Sea_Rock_3";
			break;

			case "Sea_Rock_4":
				Global.btnSelected = (int)Global.MapObjectType.SEA_ROCK_4;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Sea_Rock_4";
			break;

			case "SeaWeed_1":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_1";
			break;

			case "SeaWeed_2":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_2";
			break;

			case "SeaWeed_3":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_3";
			break;

			case "SeaWeed_4":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_4;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_4";
			break;

			case "SeaWeed_5":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_5;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_5";
			break;

			case "SeaWeed_6":
				Global.btnSelected = (int)Global.MapObjectType.SEAWEED_6;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "SeaWeed_6";
			break;

			case "Shattered_Rock_1":
				Global.btnSelected = (int)Global.MapObjectType.SHATTERED_ROCK_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Shattered_Rock_1";
			break;

			case "Shattered_Rock_2":
				Global.btnSelected = (int)Global.MapObjectType.SHATTERED_ROCK_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Shattered_Rock_2";
			break;

			case "Shattered_Rock_3":
				Global.btnSelected = (int)Global.MapObjectType.SHATTERED_ROCK_3;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Shattered_Rock_3";
			break;

			case "Shattered_Rock_4":
				Global.btnSelected = (int)Global.MapObjectType.SHATTERED_ROCK_4;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Shattered_Rock_4";
			break;

			case "ShellFish_1":
				Global.btnSelected = (int)Global.MapObjectType.SHELL_FISH_1;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "ShellFish_1";
			break;

			case "ShellFish_2":
				Global.btnSelected = (int)Global.MapObjectType.SHELL_FISH_2;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "ShellFish_2";
			break;

			case "Star_Rock":
				Global.btnSelected = (int)Global.MapObjectType.STAR_ROCK;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Star_Rock";
			break;

			case "Diagonal_Round_DownLeft":
				Global.btnSelected = 119;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_Round_DownLeft";
			break;

			case "Diagonal_Round_DownRight":
				Global.btnSelected = 120;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_Round_DownRight";
			break;

			case "Diagonal_Round_UpLeft":
				Global.btnSelected = 121;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_Round_UpLeft";
			break;

			case "Diagonal_Round_UpRight":
				Global.btnSelected = 122;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_Round_UpRight";
			break;

			case "Diagonal_InRound_DownLeft":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_DOWNLEFT_IN;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_InRound_DownLeft";
			break;

			case "Diagonal_InRound_DownRight":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_DOWNRIGHT_IN;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_InRound_DownRight";
			break;

			case "Diagonal_InRound_UpLeft":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_UPLEFT_IN;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_InRound_UpLeft";
			break;

			case "Diagonal_InRound_UpRight":
				Global.btnSelected = (int)Global.MapObjectType.DIAG_UPRIGHT_IN;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Diagonal_InRound_UpRight";
			break;

			case "WaterJet_LD":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_LD;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left";
			break;

			case "WaterJet_LU":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_LU;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left";
			break;

			case "WaterJet_RU":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_RU;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left";
			break;

			case "WaterJet_RD":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_RD;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left";
			break;

			case "WaterJet_LD_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_LD_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left_Off";
			break;

			case "WaterJet_LU_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_LU_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left_Off";
			break;

			case "WaterJet_RU_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_RU_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left_Off";
			break;

			case "WaterJet_RD_Off":
				Global.btnSelected = (int)Global.MapObjectType.WATER_JET_RD_OFF;
				hotSpot = new Vector2(32, 32);
				terrainButton.spriteName = "Icon_WaterJet_Left_Off";
			break;

        }

        // The cursor image is picked by the selected tool's number, so cursorTexture must have an
        // entry at every value this switch can set; with no tool (-1) the cursor stays as it is.
        if(Global.btnSelected >= 0)
        Cursor.SetCursor(cursorTexture[Global.btnSelected], hotSpot, CursorMode.ForceSoftware);
	}

	/// <summary>
	/// Entry point for tool buttons: records the pressed object's name in Global.btnname, which
	/// ToggleEditObject and PopupClose both read.
	/// </summary>
	public void ToggleEditObject_temp(GameObject pressed){
		Global.btnname = pressed.gameObject.name;
		ToggleEditObject();
	}

	/// <summary>
	/// Applies a typed value from the named input. int.Parse throws a FormatException on empty or
	/// non-numeric text, and the value is stored without a range check.
	/// </summary>
	public void setValue_temp(GameObject pressed){
		Debug.Log(pressed);
		Global.btnname = pressed.gameObject.name;

		switch (Global.btnname)
        {
	        case "CloneInput":
				// Clone count is read from the input's value, while the ink cases below read the
				// input's label text.
				Global.activeLevel.nCloneCount =int.Parse(buttons[6].gameObject.transform.FindChild("CloneInput").GetComponent<UIInput>().value);
				buttons[6].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.nCloneCount.ToString();
				break;

			case "ToggleWhiteInput":
				Global.activeLevel.nInkAmount[0] = int.Parse(buttons[0].gameObject.transform.FindChild("ToggleWhiteInput").GetComponent<UIInput>().label.text);
				// An ink amount of -1 also turns off that ink in bActiveInk, at the same index.
				if(Global.activeLevel.nInkAmount[0] == -1)
				{
					Global.activeLevel.bActiveInk[0] = false;
				}
				break;

			case "ToggleBlueInput":
				Global.activeLevel.nInkAmount[1] = int.Parse(buttons[1].gameObject.transform.FindChild("ToggleBlueInput").GetComponent<UIInput>().label.text);
				if(Global.activeLevel.nInkAmount[1] == -1)
				{
					Global.activeLevel.bActiveInk[1] = false;
				}
				break;

			case "ToggleRedInput":
				Global.activeLevel.nInkAmount[2] = int.Parse(buttons[2].gameObject.transform.FindChild("ToggleRedInput").GetComponent<UIInput>().label.text);
				if(Global.activeLevel.nInkAmount[2] == -1)
				{
					Global.activeLevel.bActiveInk[2] = false;
				}
				break;

			case "ToggleYellowInput":
				Global.activeLevel.nInkAmount[3] = int.Parse(buttons[3].gameObject.transform.FindChild("ToggleYellowInput").GetComponent<UIInput>().label.text);
				if(Global.activeLevel.nInkAmount[3] == -1)
				{
					Global.activeLevel.bActiveInk[3] = false;
				}
				break;

			case "ToggleGreenInput":
				Global.activeLevel.nInkAmount[4] = int.Parse(buttons[4].gameObject.transform.FindChild("ToggleGreenInput").GetComponent<UIInput>().label.text);
				if(Global.activeLevel.nInkAmount[4] == -1)
				{
					Global.activeLevel.bActiveInk[4] = false;
				}
				break;

			case "ToggleOrangeInput":
				Global.activeLevel.nInkAmount[5] = int.Parse(buttons[5].gameObject.transform.FindChild("ToggleOrangeInput").GetComponent<UIInput>().label.text);
				if(Global.activeLevel.nInkAmount[5] == -1)
				{
					Global.activeLevel.bActiveInk[5] = false;
				}
				break;
			
			case "WidthInput":
					// The label and the field are refilled from level.width after setWidth, so
					// they show what the level actually stores.
					Global.activeLevel.setWidth(int.Parse(pressed.GetComponent<UIInput>().value));
					buttons[7].gameObject.transform.FindChild("Text").gameObject.GetComponent<UILabel>().text = Global.activeLevel.width.ToString();
					pressed.GetComponent<UIInput>().value = Global.activeLevel.width.ToString();

					// Keeping mapsize equal to the width means ToggleSettings sees no pending
					// change and won't reload the scene for this edit.
					x_bound = Global.activeLevel.width - 27;
					mapsize = Global.activeLevel.width;
				break;
		}
	}
	
	public void UpdateInk()
	{
	}

	/// <summary>
	/// Saves the current background index into the level before the play scene loads, since the
	/// level is handed over through Global.
	/// </summary>
	public void TogglePlay()
	{
		Global.activeLevel.nTerrain = mapNum;
		Global.nMode = Global.Mode.MapEditor_Play;
		SceneManager.LoadScene("GameScene");
	}

	public void Restart_Fresh()
	{
	}

	public void Restart_Dirty()
	{
	}

	/// <summary>
	/// Destroys every spawned map object and the player's objects and clears GameEngine's lists,
	/// leaving the level data as it is. Drawing is turned back on.
	/// </summary>
	private  void ResetMap()
	{
		foreach(GameObject go in GameEngine.gMapObjects)
		{
			Destroy(go);
		}
		GameEngine.gMapObjects.Clear();
		GameEngine.triggerMap.Clear();
						
		Destroy(GameEngine.Fox.gameObject);
		Destroy(GameEngine.FoxFire);
		
		bDraw = true;
	}

	public void TogglePlayer()
	{
		Cursor.SetCursor(cursorTexture[0], hotSpot, CursorMode.Auto);
	}

	public void Exit()
	{
		Global.mainState = 1;
		SceneManager.LoadScene("Main");
	}


	/// <summary>
	/// Needs a user id before saving. On desktop the machine name fills it; elsewhere an on-screen
	/// keyboard opens and the method returns without saving, and Update finishes the save once the
	/// keyboard reports done.
	/// </summary>
	public void Save()
	{
		if(Global.sUserID == string.Empty)
		{
			if(SystemInfo.deviceType == DeviceType.Desktop)
			{
				Global.sUserID = System.Environment.MachineName;
			}
			else
			{
				keyboard = TouchScreenKeyboard.Open("Username", TouchScreenKeyboardType.Default);
				bUserInput = true;
				return;
			}
		}
		Level_IO.SaveLevel(Global.activeLevel);
	}

	/// <summary>
	/// Records this scene's build index so the level list scene can tell where it was opened from.
	/// </summary>
	public void LoadLevels()
	{
		Global.nPreviousScene = SceneManager.GetActiveScene().buildIndex;
		SceneManager.LoadScene("MapEditorLevel");
	}

	/// <summary>
	/// Opens the terrain list and pauses drawing and erasing, so clicks on the list don't reach the
	/// map.
	/// </summary>
	public void ToggleTerrains()
	{
		bErase = false;
		bDraw = false;
		terrainList.SetActive(true);
		terrainList.transform.localPosition = new Vector3(28f,0,0);
	}

	/// <summary>
	/// Flips the grid between shown and hidden. The label is found by name on every call, so an
	/// object named "txt_GridStat" must exist in the scene.
	/// </summary>
	public void GridOnOff()
	{
		if(bGrid)
		{
			GridButton.SetActive(false);
			GameObject.Find("txt_GridStat").GetComponent<UILabel>().text = "OFF";
			bGrid = false;
		}
		else
		{
			GridButton.SetActive(true);
			GameObject.Find("txt_GridStat").GetComponent<UILabel>().text = "ON";
			bGrid = true;
		}
	}

	/// <summary>
	/// Closes the terrain list and turns drawing back on. Eraser mode returns only if the eraser
	/// was the last tool picked.
	/// </summary>
	public void PopupClose()
	{
		if(Global.btnname == "ToggleEraser")
			bErase = true;
		else
			bErase = false;

		bDraw = true;
		terrainList.SetActive(false);
	}

	/// <summary>
	/// Toggles between Edit and Edit_Camera, which Update uses to choose between placing and
	/// panning. Any other mode is left as it is.
	/// </summary>
	public void ToggleCamera()
	{
		switch(Global.nMode)
		{
            case Global.Mode.MapEditor_Edit:
			{
				Global.nMode = Global.Mode.MapEditor_Edit_Camera;
				break;
			}
				
			case Global.Mode.MapEditor_Edit_Camera:
			{
				Global.nMode = Global.Mode.MapEditor_Edit;
				break;
			}

		}
	}

	/// <summary>
	/// Pans the level camera along x only, by half the pointer's world-space movement, clamped to
	/// 18 through x_bound. lastpos is refreshed after each move, so every frame adds only the
	/// latest motion.
	/// </summary>
	void Update_Camera()
	{
		if (Input.touchCount <= 1)
		{
	        if (Input.GetMouseButtonDown(0))
	        {
				lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
	           startmove = true;
			}
	        else if (Input.GetMouseButtonUp(0))
	        {
	           startmove = false;
	        }
	 
	        if (startmove)
	        {
	           Vector3 curpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
	           // Example: dragging the pointer 4 units left moves the camera 2 units right, so the
	           // view follows the drag at half speed.
	           Campos = LevelCam.GetComponent<Transform>().position + new Vector3((lastpos.x - curpos.x)/2, 0);
	           if (Campos.x < 18)
	           {
	              Campos.x = 18;
	           }
			   else if(Campos.x > x_bound)
			   {
					Campos.x = x_bound;
			   }
		
	           LevelCam.GetComponent<Transform>().position = Campos;
			lastpos = LevelCam.ScreenToWorldPoint(Input.mousePosition);
	        }
	    }
	}


	/// <summary>
	/// When the panel closes with a width different from the slider's mapsize, the new width is
	/// stored, the file name is cleared and the scene reloads in Edit mode, so Start rebuilds the
	/// grid at that size.
	/// </summary>
	public void ToggleSettings()
	{
		if(settings.activeInHierarchy)
		{
			//Resets level if width has been changed
			if(Global.activeLevel.width != mapsize)
			{
				Global.activeLevel.setWidth(mapsize);
				
				Global.sCurrentFile = "None";
				Global.nMode = Global.Mode.MapEditor_Edit;
				SceneManager.LoadScene("MapEditor");
			}
		}
		settings.SetActive(!settings.activeInHierarchy);
	}
	
	/// <summary>
	/// Only records the pending width and camera limit; the level is resized when ToggleSettings
	/// closes the panel. Slider 0.5 gives 45 + 45 = 90 and a limit of 63.
	/// </summary>
	public void ChangeMapSize()
	{
		mapsize = 45 + (int)(slider_mapsize.value * (MapEditor.maxMapSize));
		x_bound = mapsize - 27;
		label_mapsize.text = mapsize.ToString();
		
	}

	public void ChangeGravity()
	{
		// Rounds the slider to the nearest of 51 steps before scaling. Slider 0.7 gives (int)(35 +
		// 0.5) = 35, and (35 - 25) * 0.1 = 1.0.
		int value = (int)(slider_gravity.value * (MapEditor.gravityRange * 2) + 0.5f);
		float valuef = (value - MapEditor.gravityRange) * MapEditor.fgravity_incr;

		Global.activeLevel.fGravity = valuef;
		label_gravity.text = Global.activeLevel.fGravity.ToString();
	}

	public void ChangeResistance()
	{
		// Drops the fraction of the slider step instead of rounding. Slider 0.5 gives (int)25 - 25
		// = 0, so drag 0.0.
		Global.activeLevel.fDrag = ((int)(slider_resistance.value * (MapEditor.resistRange * 2)	) - MapEditor.resistRange) * MapEditor.fresist_incr;
		label_resistance.text = Global.activeLevel.fDrag.ToString();
	}

	public void ChangeClones()
	{
		// Truncates to a whole count from 0 to 9; slider 0.5 gives (int)4.5 = 4.
		Global.activeLevel.nCloneCount =  (int)(slider_clones.value * MapEditor.maxClones);
		label_clones.text = Global.activeLevel.nCloneCount.ToString();
	}

	/// <summary>
	/// The ink index is the third underscore-separated part of the button name, and a name of the
	/// form a_b_2 edits ink 2. The count never drops below 0 here.
	/// </summary>
	public void ChangeInkCount_Minus(GameObject ink)
	{
		string[] parsed = ink.name.Split('_');
		int id = int.Parse(parsed[2]);

		if(Global.activeLevel.nInkAmount[id] > 0)
		{
			Global.activeLevel.nInkAmount[id]--;
			inklabels[id].text = Global.activeLevel.nInkAmount[id].ToString();
		}
	}

	/// <summary>
	/// Same name parsing as the minus button. Counts stop at 9.
	/// </summary>
	public void ChangeInkCount_Plus(GameObject ink)
	{
		string[] parsed = ink.name.Split('_');
		int id = int.Parse(parsed[2]);

		if(Global.activeLevel.nInkAmount[id] < 9)
		{
			Global.activeLevel.nInkAmount[id]++;
			inklabels[id].text = Global.activeLevel.nInkAmount[id].ToString();
		}
	}

	/*
	Linked warp functions
	*/

	public void SetWarpLink()
	{
		// -2 is neither "no tool" (-1) nor a tool index, so ToggleEditObject's cursor change never
		// applies to it. EndWarpLink sets it back to -1.
		Global.btnSelected = -2;
	}

	/// <summary>
	/// Links the warp saved in selectedWarp to the warp of the given type at this position. The
	/// source's existing link is removed first, so picking the same warp as the target only clears
	/// its link. Both lookups must find an object, since their ids are read without a null check.
	/// </summary>
	public void EndWarpLink(Vector3 position, int type)
	{
        int y = -(int)position.y + 2;
        int x = (int)(position.x + 4);
        MapObject mo2 = Global.activeLevel.FindObject_type(x, y, type); 
        MapObject mo1 = Global.activeLevel.FindObject_id(selectedWarp[0], selectedWarp[1], selectedWarp[2]);
		
		//remove existing connection
		Global.activeLevel.RemoveWarpLink(mo1.id);

		//add nonself connection
		if(mo1.id != mo2.id)
		{
			Global.activeLevel.AddWarpLink(mo1.id, selectedWarp[0], selectedWarp[1], mo2.id, x, y);
			Debug.Log(string.Format("Linked Warp holes - {0}({2}), {1}({2})", mo1.id, mo2.id, type));
		}
		else Debug.Log("Selected Self");

		Global.btnSelected = -1; //exit link mode
		ShowWarpLinks_Selected();
    }

    /// <summary>
    /// Redraws arrows for the warp saved in selectedWarp, after clearing any already drawn.
    /// </summary>
    public void ShowWarpLinks_Selected()
    {
		HideWarpLinks();

		MapObject mo1 = Global.activeLevel.FindObject_id(selectedWarp[0], selectedWarp[1], selectedWarp[2]);
        ShowWarpLinks(mo1);
    }

    /// <summary>
    /// Selects the warp at this position as the source for a later EndWarpLink and shows its links.
    /// Hiding first keeps arrows from earlier selections from piling up.
    /// </summary>
    public void ShowWarpLinks_Type(Vector3 position, int type)
    {
		HideWarpLinks();

		int y = -(int)position.y + 2;
        int x = (int)(position.x + 4);
        MapObject mo = Global.activeLevel.FindObject_type(x, y, type);

        selectedWarp = new int[] {x, y, mo.id};
        
		ShowWarpLinks(mo);
    }


    /// <summary>
    /// Draws one line per link returned for the object. Each entry's items 1 and 2 are the start
    /// cell and items 4 and 5 the end cell, turned back into world space by x - 4 and -(y - 2); map
    /// (7, 7) becomes world (3, -5).
    /// </summary>
    public void ShowWarpLinks(MapObject mo)
    {
		int count = 0;
		
		List<int[]> linklist = Global.activeLevel.GetAllWarpLinks(mo.id);

		foreach (int[] warpvect in linklist)
		{
			Vector3[] drawarrow = { new Vector3(warpvect[1] - 4, -(warpvect[2] - 2)), new Vector3(warpvect[4] - 4, -(warpvect[5] - 2)) };
			Transform arrow = (Transform)Instantiate(linkArrow, new Vector3(drawarrow[0].x, drawarrow[0].y), Quaternion.identity);
			LineRenderer l = arrow.GetComponent<LineRenderer>();
			// Sorting order 16 draws the arrow above sprites with lower sorting orders, and two
			// positions give a single straight segment.
			l.sortingOrder = 16;
			l.numPositions = 2;
			l.SetPositions(drawarrow);

			linkArrows.Add(arrow);
			count++;
		}
    }

    /// <summary>
    /// Destroys every arrow this component made and empties the list. It is the only cleanup for
    /// them, and the Show methods and tool changes call it.
    /// </summary>
    public void HideWarpLinks()
    {
        foreach(Transform arrow in linkArrows)
        {
            Destroy(arrow.gameObject);
        }
        linkArrows.Clear();
    }

    /// <summary>
    /// Drops the current tool and eraser state and restores the default cursor, which puts
    /// Update_Editor into its no-tool branch.
    /// </summary>
    public void ToggleSelectMode()
    {
		bErase = false;
		Global.btnSelected = -1;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
