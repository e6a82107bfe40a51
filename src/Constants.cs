/*
 * Holds the string identifiers for banner placements, one for each screen (home, pause, gameplay,
 * game over) in each of the two game modes, as static fields that other code reads by name.
 */
using UnityEngine;
public class Constants
{
    //Story Mode Banner Ids
    public static string STORY_MODE_UI_BANNER     =     "story_mode_ui_banner";
    public static string ENDLESS_MODE_UI_BANNER   =     "endless_mode_ui_banner";

    
    /// <summary>
    /// Each identifier combines mode, screen and the word banner; the gameplay and game over fields
    /// shorten the screen to GP and GO.
    /// </summary>
    public static string STORY_MODE_HOME_BANNER   =     "story_mode_home_banner";
    public static string STORY_MODE_PAUSE_BANNER  =     "story_mode_pause_banner";
    public static string STORY_MODE_GP_BANNER     =     "story_mode_game_play_banner";
    public static string STORY_MODE_GO_BANNER     =     "story_mode_game_over_banner";

    //Endless mode Banner Ids
    public static string ENDLESS_MODE_HOME_BANNER =     "endless_mode_home_banner";
    public static string ENDLESS_MODE_PAUSE_BANNER=     "endless_mode_pause_banner";
    public static string ENDLESS_MODE_GP_BANNER   =     "endless_mode_game_play_banner";
    public static string ENDLESS_MODE_GO_BANNER   =     "endless_mode_game_over_banner";
}
