/*
 * Holds the settings and state that every screen reads and writes through static fields. Language
 * numbers select fonts and strings, the mode records whether the player is in a game or in one of
 * the editor's states, and MapObjectType numbers the objects that the editor places and the game
 * spawns. Because everything is static, a value set before a scene loads is still there when the
 * next scene reads it. For example, Host.Scene sets nMode or nPreviousScene just before loading
 * the scene that depends on it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Language numbers: Global.Language is 1-based, so fonts are Fonts[Language - 1].</summary>
public static class Language
{
    /// <summary>
    /// Because the numbers start at 1, Kr selects Fonts[0] and En selects Fonts[1].
    /// </summary>
    public const int Kr = 1;
    public const int En = 2;
}

/// <summary>State shared by every screen; the main screen loads it once at the start.</summary>
public static class Global
{
    /// <summary>
    /// The editor's modes are kept apart from Gameplay: Host.Scene picks MapEditor_New when
    /// activeLevel is null and MapEditor_Edit when a level is open.
    /// </summary>
    public enum Mode { Gameplay, MapEditor_New, MapEditor_Edit, MapEditor_Edit_Camera, MapEditor_Play }

    /// <summary>Numbered in the order of MapEditor.ToggleEditObject's switch; the numbers that it
    /// sets as literals (22, 41, 119 to 122) keep their places unnamed.</summary>
    public enum MapObjectType
    {
        /// <summary>
        /// The numbering counts up from 0 and is reset by explicit values. LINK_WARPS ends at 21
        /// and GRASS_LEFT restarts at 23, so 22 stays unnamed. CLIFF_ROCK ends at 40 and
        /// GRASS_LEFT_UP restarts at 42, so 41 stays unnamed.
        /// </summary>
        PLAYER = 0, BLOCK, WARP_BLUE, STAR, ERASER, SPIKE_UP, SPIKE_RIGHT, SPIKE_DOWN, SPIKE_LEFT,
        DIAG_UPRIGHT, DIAG_UPLEFT, DIAG_DOWNRIGHT, DIAG_DOWNLEFT, SPRING, WARP_ENT, WARP_OUT,
        SPIKE_UPRIGHT, SPIKE_UPLEFT, SPIKE_DOWNLEFT, SPIKE_DOWNRIGHT, AIR_SPIKE, LINK_WARPS,
        GRASS_LEFT = 23, GRASS_RIGHT, GRASS_MIDDLE, BUSH_TOP, BUSH_MID, FLOWERS_1, FLOWERS_2, MUSHROOM_1,
        ROCK_1, ROCK_2, VINE_LEFTEND, VINE_RIGHTEND, VINE_MIDDLE, BRANCH_1_LEFT, BRANCH_1_RIGHT,
        BRANCH_2_LEFT, BRANCH_2_RIGHT, CLIFF_ROCK, GRASS_LEFT_UP = 42, GRASS_LEFT_DOWN, GRASS_RIGHT_UP,
        GRASS_RIGHT_DOWN, GRASS_MIDDLE_UP, GRASS_MIDDLE_DOWN, PLANTS_UP, PLANTS_DOWN, CLIFF_ROCK_1,
        CLIFFGRASS_LEFT, CLIFFGRASS_RIGHT, BIRDS_1, BIRDS_2, MAGNET, SHIELD, RESTORE_GRAVITY,
        WATER_JET_H_RIGHT, WATER_JET_H_LEFT, WATER_JET_V_UP, WATER_JET_V_DOWN, WATER_ORB,
        WATER_JET_H_RIGHT_OFF, WATER_JET_H_LEFT_OFF, WATER_JET_V_UP_OFF, WATER_JET_V_DOWN_OFF,
        WATER_ORB_2, RED_STAR, BLACK_STAR, WHITE_BAR_VERTICAL, WHITE_BAR_HORIZONTAL,
        WHITE_BAR_DIAGONAL_LEFT, WHITE_BAR_DIAGONAL_RIGHT, YELLOW_BAR_VERTICAL, YELLOW_BAR_HORIZONTAL,
        YELLOW_BAR_DIAGONAL_LEFT, YELLOW_BAR_DIAGONAL_RIGHT, BAR_ORB, BRICK_CRACKED_VERTICAL,
        BRICK_CRACKED_HORIZONTAL, REVIVER, CEILING_GRASS_1, CEILING_GRASS_2, CEILING_SEAWEED,
        CLIFF_ROCK_2, CORAL_1, CORAL_2, CORAL_3, CORAL_4, CORAL_5, CORAL_6, CORAL_7, LIGHT_FLOWER_1,
        LIGHT_FLOWER_2, LIGHT_FLOWER_3, ROCK_3, ROCK_4, ROCK_5, ROOT_1, ROOT_2, ROOT_GRASS_1, SEA_ROCK_1,
        SEA_ROCK_2, SEA_ROCK_3, SEA_ROCK_4, SEAWEED_1, SEAWEED_2, SEAWEED_3, SEAWEED_4, SEAWEED_5,
        SEAWEED_6, SHATTERED_ROCK_1, SHATTERED_ROCK_2, SHATTERED_ROCK_3, SHATTERED_ROCK_4, SHELL_FISH_1,
        SHELL_FISH_2, STAR_ROCK, DIAG_DOWNLEFT_IN = 123, DIAG_DOWNRIGHT_IN, DIAG_UPLEFT_IN,
        DIAG_UPRIGHT_IN, WATER_JET_LD, WATER_JET_LU, WATER_JET_RU, WATER_JET_RD, WATER_JET_LD_OFF,
        WATER_JET_LU_OFF, WATER_JET_RU_OFF, WATER_JET_RD_OFF
    }

    /// <summary>
    /// Two of the map types are aliased here, so code that uses ESO.Warp compares against the same
    /// number as WARP_ENT.
    /// </summary>
    public enum ESO { Warp = MapObjectType.WARP_ENT, Warp_End = MapObjectType.WARP_OUT }

    /// <summary>
    /// The default is English. A value outside 1 and 2 would index outside a two-entry Fonts array.
    /// </summary>
    public static int Language = global::Language.En;
    public static UIFont[] Fonts;
    public static string[][] Strings;
    public static bool isSFX = true;
    public static bool isBGM = true;
    public static AudioSource SFX;
    /// <summary>
    /// This is a shared list of spawned objects that stays alive across scene loads, because it is
    /// static.
    /// </summary>
    public static List<GameObject> loadedObjects = new List<GameObject>();
    public static int mainState;
    public static int LevelType;
    public static int selectedChapter = 1;
    /// <summary>[chapter - 1][0] is the chapter's number of levels.</summary>
    public static int[][] chapterLevelCount = { new[] { 18 }, new[] { 18 }, new[] { 18 }, new[] { 18 }, new[] { 18 } };
    public static Mode nMode = Mode.Gameplay;
    public static int btnSelected = -1;
    public static string btnname = "";
    /// <summary>
    /// A null value means no editor level is open. Host.BuildGameScene then places the default
    /// player, and Host.Scene opens the editor in MapEditor_New mode.
    /// </summary>
    public static Level_EX activeLevel;
    public static string sUserID = "";
    /// <summary>
    /// The string "None" marks an unsaved map. Level_IO.SaveLevel replaces it with a timestamped
    /// name the first time a level is saved.
    /// </summary>
    public static string sCurrentFile = "None";
    /// <summary>
    /// Host.Scene stores the active scene's build index here before it opens the credits, so the
    /// credits can return to that scene.
    /// </summary>
    public static int nPreviousScene;
    public static bool bConnectNetwork;
    public static TP_ADMOB pTP_ADMOB;

    public static void FirebaseLog(string eventName, string parameter, string value)
    {
        // Forwards one event with a single parameter name and value to
        // Services.Analytics.LogEvent.
        Services.Analytics.LogEvent(eventName, parameter, value);
    }
}
