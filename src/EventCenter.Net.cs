/*
 * Defines the event names passed through the game's event center and the IListener contract a
 * receiver implements. OnEvent gets the event type, the sending Component and an optional
 * argument. The Debug alias selects UnityEngine.Debug, because System.Diagnostics also declares a
 * Debug class.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Members have implicit values counted from 0 in declaration order, with RELOAD_UI as 0, so
/// inserting a member renumbers every member after it.
/// </summary>
public enum EVENT_TYPE
{
    RELOAD_UI,
    RELOAD_POPUP,
    FORBID_INTERACTION,
    ALLOW_INTERACTION,
    SHOW_MISSION_DIALOGUE,
    SHOW_RANDOM_THING_DIALOGUE,
    SHOW_RANDOM_THING_DIALOGUE_OPTION,
    SHOW_LOGIN_BTN,
    HIDE_LOGIN_BTN,
    LOGIN_SUCCESS,
    LOGIN_FAILURE,
    SHOW_LOADING_TIPS,
    HIDE_LOADING_TIPS,
    UPDATE_COIN,
    UPDATE_CASH,
    UPDATE_OPPO,
    UPDATE_PROP,
    SHOW_RED_POINT,
    SHOW_ME_PANEL,
    SHOW_TEST_MODULE,
    HIDE_TEST_MODULE,
    UPDATE_BUTTON_STATE,
    SHOW_BUILDING_POPUP,
    MOVE_OUT_BUILDING_POPUP,
    MOVE_IN_BUILDING_POPUP,
    SHOW_OFFLINE_GAIN_POPUP,
    HIDE_ALL_POPUP,
    SHOW_SETTING_POPUP,
    SHOW_ACHIEVEMENT_POPUP,
    SHOW_TEST_POPUP,
    SHOW_MAGIC_POPUP,
    SHOW_RN_AUTH_POPUP,
    LEVEL_START,
    LEVEL_END,
    GAME_START,
    GAME_END,
    MISSION_START,
    MISSION_END,
    SET_CHAPTER_TARGET,
    SCENE_LOADED,
    LOADING_FADE_IN,
    LOADING_FADE_OUT,
    SELF_HOME_ANIM,
    SECOND_BUILD_ANIM,
    SET_SPRITE_NORMAL,
    SHOW_GAIN_BUFF_TIPS,
    HIDE_GAIN_BUFF_TIPS,
    ACTIVE_ACHIEVEMENT,
    GUIDE_START,
    GUIDE_END,
    GUIDE_STEP_START,
    GUIDE_STEP_END,
    MAIN_MISSION_FINISHED,
    INFO_JUST_INFO,
    INFO_WITH_NOTHING,
    INFO_WITH_RELOAD,
    INFO_WITH_END,
    ADD_PEOPLE_HEART,
    ACTIVE_PEOPLE,
    WORK_CHANGE_ERAN,
    ACTIVE_RANDOM_THING,
    ACITVE_RANDOM_THING_TO_FIRST,
    UPDATE_RANDOM_THING,
    GET_ITEM,
    GET_MAGIC,
    ADD_PROP,
    RELOAD_PEOPLE,
    RELOAD_PRODUCT,
    ACTIVE_COURSE,
    TRIGGER_ENDING,
    USE_MGAIC,
    UPDATE_CHAP_TARGET,
    USE_MAGIC_ANIM
};

public interface IListener
{
    /// <summary>
    /// UnityEngine is imported and System is not, so Object here is UnityEngine.Object. param must
    /// therefore be a Unity object such as an asset or component, and it defaults to null.
    /// </summary>
    void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null);
}
