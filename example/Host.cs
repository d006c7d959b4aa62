/*
 * The example host: does Unity's part and no more. It sets the screen, creates the game objects
 * ("Main Camera" with CameraBehavior, one with InitBehavior, "Audio"), sends Awake, then runs
 * frames of 1/30 s (Time, Input, Update, OnPostRender) as its arguments say, and after each step
 * prints what a player would see, read from the game's own objects.
 *
 * Steps: frames N | click X Y | rclick X Y (pixels from the top-left) | key X | key Z | pause | resume |
 * plugin "TEXT". It stops when the game quits or after the last step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Indexed by MenuGame.m_id in Print, so the order of names must follow the menu ids. Id 0 is
    /// never looked up there, because Print checks m_id != 0 first.
    /// </summary>
    static readonly string[] s_screenNames = { "none", "main", "new game", "load game", "save game", "options", "help", "credits", "splash 1", "splash 2" };

    /// <summary>
    /// Every frame sends Update and OnPostRender to this camera, and pause and resume send
    /// OnApplicationPause to it. Nothing else in the host drives the game.
    /// </summary>
    static CameraBehavior s_camera;

    public static void Main(string[] args)
    {
        // The screen size is set before any game object exists or gets Awake.
        Screen.width = 1920;
        Screen.height = 1080;
        s_camera = new GameObject("Main Camera").AddComponent<CameraBehavior>();
        InitBehavior init = new GameObject("Init").AddComponent<InitBehavior>();
        // This object gets no component, and nothing here refers to it again.
        new GameObject("Audio");

        // Only the Init object gets Awake. The camera is driven only by the messages that Frame
        // and the pause steps send.
        init.SendMessage("Awake");
        Print("start");

        // Cases that take arguments advance i themselves with args[++i]. The loop also ends as
        // soon as the game asks to quit.
        for (int i = 0; i < args.Length && !Application.isQuitting; i++)
        {
            string step = args[i];
            switch (step)
            {
                case "frames":
                    // For example, "frames 90" runs 90 frames, which is three seconds of game time
                    // at 1/30 s each. It runs fewer if the game quits first.
                    int count = int.Parse(args[++i]);
                    for (int n = 0; n < count && !Application.isQuitting; n++)
                    {
                        Frame();
                    }
                    step += " " + count;
                    break;
                case "click":
                case "rclick":
                    // A click uses button 0 and an rclick uses button 1.
                    int button = step == "click" ? 0 : 1;
                    int x = int.Parse(args[++i]);
                    int y = int.Parse(args[++i]);
                    step += " " + x + " " + y;
                    // The y value is flipped from top-left pixels to Unity's bottom-up mouse
                    // position. For example, "click 100 200" gives (100, 880) on the 1080-high
                    // screen. The button is pressed in one frame and released in the next, so a
                    // click takes two frames.
                    Frame(() => { Input.mousePosition = new Vector3(x, Screen.height - y, 0f); Input.SetMouseButton(button, true); });
                    Frame(() => Input.SetMouseButton(button, false));
                    break;
                // This case matches only when the next argument parses as a KeyCode. Otherwise
                // "key" falls to default, which reports an unknown step and ends the run.
                case "key" when i + 1 < args.Length && Enum.TryParse(args[i + 1], out KeyCode key):
                    step += " " + args[++i];
                    Frame(() => Input.SetKey(key, true));
                    Frame(() => Input.SetKey(key, false));
                    break;
                case "pause":
                case "resume":
                    // Pause and resume run no frame, so Print reports the state right after the
                    // message.
                    s_camera.SendMessage("OnApplicationPause", step == "pause");
                    break;
                case "plugin":
                    string text = args[++i];
                    step += " \"" + text + "\"";
                    // The plugin text goes straight to AgePlugin.Callback, outside any frame, and
                    // its return value is printed.
                    Console.WriteLine("plugin result: " + AgePlugin.Callback(text));
                    break;
                default:
                    Console.WriteLine("unknown step: " + step);
                    // Returning ends Main without printing a report for the bad step.
                    return;
            }
            Print(step);
        }
    }

    // One frame as Unity runs it: the clock, the input of this frame, Update, then the camera's render.
    static void Frame(Action setInput = null)
    {
        // The clock moves first, so the input and the Update of this frame see the new time.
        Time.Advance(1f / 30f);
        // The input is set after the clock and before Update, so the same frame's Update sees the
        // button or key change.
        if (setInput != null)
        {
            setInput();
        }
        s_camera.SendMessage("Update");
        s_camera.SendMessage("OnPostRender");
    }

    static void Line(string key, object value)
    {
        Console.WriteLine(key + ": " + value);
    }

    static void Print(string step)
    {
        Console.WriteLine("== after " + step + " ==");
        // G.StartGame sets this sprite only when the pack file is missing. It then returns before
        // creating a Game, so Print stops at the null check below.
        if (G.m_spriteForMissingObbError != null)
        {
            Line("data", "missing");
        }
        // Progress is a fraction shown as a truncated percentage; for example, 0.456 prints 45%.
        // It is shown only once the load has been busy for more than 2.
        if (G.m_isGameLoaded && G.loadingFileStatus.IsBusy() && G.loadingFileStatus.m_busyTime > 2)
        {
            Line("loading", (int)(G.loadingFileStatus.m_progress * 100) + "%");
        }
        if (Application.isQuitting)
        {
            Line("quit", "yes");
        }
        Game game = G.gameReference;
        if (game == null)
        {
            return;
        }

        MenuGame menu = game.menuGame;
        // An m_id of 0 prints no menu lines at all.
        if (menu != null && menu.m_id != 0)
        {
            Line("menu", s_screenNames[menu.m_id]);
            if (menu.m_id == MenuGame.ID_NEWGAME)
            {
                // Chapters are shown two at a time from m_leftChapter; for example, a left chapter
                // of 2 prints "3 and 4". The loop stops at chapterCount, so a last odd page lists
                // one chapter.
                Line("chapters", (menu.m_leftChapter + 1) + " and " + (menu.m_leftChapter + 2));
                for (int i = menu.m_leftChapter; i < menu.m_leftChapter + 2 && i < game.chapterCount; i++)
                {
                    // A chapter is open up to m_lastUnlockedChapter, or always in developer mode.
                    Line("chapter " + (i + 1), i <= game.m_lastUnlockedChapter || game.isDeveloperMode ? "open" : "locked");
                }
            }
            if (menu.m_id == MenuGame.ID_HELP && game.helpSprite.spriteMaterial != null)
            {
                Line("picture", "help");
            }
            if (menu.m_id == MenuGame.ID_CREDITS)
            {
                Line("credits scroll", (int)menu.m_creditsScroll);
                foreach (Term credit in menu.creditLines)
                {
                    string text = credit.GetText();
                    // A leading "@" marks a highlighted credit line; the mark is dropped from the
                    // output.
                    Line("credit", text.StartsWith("@") ? text.Substring(1) + " (highlighted)" : text);
                }
            }
            // Rows with empty text are skipped. A value is appended only where optionsValuesText
            // has an entry at the same index.
            for (int i = 0; i < menu.menuItemsText.Count; i++)
            {
                if (menu.menuItemsText[i] != string.Empty)
                {
                    string value = i < menu.optionsValuesText.Count ? " = " + menu.optionsValuesText[i] : string.Empty;
                    Line("row " + i, menu.menuItemsText[i] + value);
                }
            }
        }

        Player player = game.getActivePlayer();
        Scene scene = game.GetCurrentScene();
        if (scene != null)
        {
            Line("scene", scene.identifier);
            Line("scroll", scene.m_scrollX);
            if (player != null && player.m_sceneObj != null)
            {
                // Positions are kept in thousandths, and integer division turns them back into
                // whole units; for example, 12345 prints 12.
                Line("player", player.identifier + " at " + player.m_sceneObj.m_x1K / 1000 + "," + player.m_sceneObj.m_y1K / 1000);
                if (player.m_sceneObj.m_anim != null)
                {
                    Line("animation", player.m_sceneObj.m_anim.name + " dir " + player.m_sceneObj.m_direction);
                }
            }
            if (game.isInventoryItemBarVisible)
            {
                // m_itemScroll is printed as the index of the first item shown in the bar.
                Line("bar", "open" + (player != null ? ", first item " + player.m_itemScroll : string.Empty));
            }
            PrintSceneState(scene, player);
            // The narrator is added to a copy of objArray, so narration is listed with the objects
            // without changing the scene.
            List<SceneObj> speakers = new List<SceneObj>(scene.objArray);
            speakers.Add(scene.m_narrator);
            foreach (SceneObj obj in speakers)
            {
                // An m_firstSpokenLine of -1 means the object is not speaking.
                if (obj != null && obj.m_firstSpokenLine != -1)
                {
                    // A null currentObject is printed as "narrator"; the narrator SceneObj is
                    // created with none.
                    string who = obj.currentObject != null ? obj.currentObject.identifier : "narrator";
                    // This takes up to numLinesOfSpokenText lines from m_firstSpokenLine, clamped
                    // to what remains. For example, with 5 lines, a first line of 3 and 4 wanted,
                    // it takes Min(4, 2) = 2 lines.
                    Line("says", who + ": " + string.Join(" / ", obj.m_spokenLines.GetRange(obj.m_firstSpokenLine, Math.Min(obj.numLinesOfSpokenText, obj.m_spokenLines.Count - obj.m_firstSpokenLine))));
                    if (game.subtitleMode != SUBTITLE.NONE)
                    {
                        // This runs once for each speaking object, and only while subtitles are
                        // on.
                        PrintDrawnText(game);
                    }
                }
            }
        }
        if (player != null && player.inventory.Count > 0)
        {
            Line("items", string.Join(", ", player.inventory.ConvertAll(o => o.identifier)));
        }
        if (game.heldObject != null)
        {
            Line("held", game.heldObject.identifier);
        }

        MenuDialog dialog = game.menuDialog;
        if (dialog != null && dialog.dialog != null)
        {
            Line("dialog", dialog.dialog.m_identifier);
            if (dialog.showingChoices && dialog.choices != null)
            {
                for (int i = 0; i < dialog.choices.Count; i++)
                {
                    Rectangle rc = dialog.choices[i].rectangle;
                    // A choice counts as hovered when the pointer lies inside its rectangle.
                    bool hovered = rc.Contains(game.pointerX, game.pointerY);
                    Line("choice " + i, dialog.choices[i].text + " at " + rc.x + "," + rc.y + (hovered ? ", hovered" : string.Empty) + (i == dialog.scrollingChoice ? ", scrolled " + (int)dialog.scrollOffset : string.Empty));
                }
            }
        }

        PrintSound("song", game.songSoundtrack);
        PrintSound("ambient", game.ambientNoiseSoundtrack);
        // The scene music is printed only when musicSound is not the same object as the song, so
        // one sound is not listed twice.
        if (game.musicSound != game.songSoundtrack)
        {
            PrintSound("scene music", game.musicSound);
        }
        foreach (Sound sound in game.playingSfx)
        {
            PrintSound("sfx", sound);
        }
        PrintSound("voice", game.voiceSoundtrack);
        PrintSound("cinematic sound", game.cinematicPlayer.m_sound);

        CinematicPlayer cinematic = game.cinematicPlayer;
        if (cinematic.IsActive())
        {
            Line("cinematic", cinematic.m_cinematic.m_identifier + (cinematic.m_waitingForSound ? " waiting for its sound" : " frame " + cinematic.m_frame + " of " + cinematic.m_frameCount));
            // A subtitle is looked up only while the cinematic is playing and subtitles are not
            // set to NONE.
            CinematicText subtitle = cinematic.m_isPlaying && game.subtitleMode != SUBTITLE.NONE ? cinematic.m_cinematic.GetSubtitle(cinematic.m_time, cinematic.m_lastSubtitle) : null;
            if (subtitle != null)
            {
                Line("subtitle", subtitle.m_text);
            }
        }
    }

    // The other shown objects (position, animation, caption), the goals in a state, the labels' captions and the mask layers.
    static void PrintSceneState(Scene scene, Player player)
    {
        foreach (SceneObj obj in scene.objArray)
        {
            // Only objects with m_visibility 1 are listed, and the active player is left out
            // because Print reports it already.
            if (obj.m_visibility == 1 && (player == null || obj != player.m_sceneObj))
            {
                string caption = obj.currentObject.caption.GetText();
                Line("object", obj.currentObject.identifier + " at " + obj.m_x1K / 1000 + "," + obj.m_y1K / 1000 + (obj.m_anim != null ? " " + obj.m_anim.name : string.Empty) + (caption != string.Empty ? " \"" + caption + "\"" : string.Empty));
            }
        }
        foreach (Goal goal in scene.goalArray)
        {
            // Goals whose currentState is -1 are skipped.
            if (goal.currentState != -1)
            {
                Line("goal", goal.name + " = " + goal.GetStateName());
            }
        }
        foreach (SceneLabel label in scene.labelArray)
        {
            Line("label", label.name + " = " + label.caption.GetText());
        }
        for (int i = 0; i < scene.m_maskLayers.Length; i++)
        {
            if (scene.m_maskLayers[i] != null)
            {
                // The alpha is read from the material of the layer's first sprite. With "0.##",
                // 0.5 prints 0.5 and 1 prints 1.
                Line("mask " + i, scene.m_maskLayers[i].IsVisible() ? "alpha " + scene.m_maskLayers[i].sprites[0].spriteMaterial.color.a.ToString("0.##") : "hidden");
            }
        }
    }

    // A speech page is the font's last text of the frame: its colour, where its first letter sits
    // and the box behind it (a mesh the font keeps private), in screen pixels.
    static void PrintDrawnText(Game game)
    {
        FontType font = game.GetFont();
        // With numMesh 0 this reads meshes[1], and with numMesh 1 it reads meshes[0].
        Mesh text = font.meshes[1 - font.numMesh];
        // If the field were renamed, GetField would return null and the GetValue call would throw.
        Mesh box = (Mesh)typeof(FontType).GetField("backgroundOfText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(font);
        Color c = font.material.color;
        // Each channel is scaled to 0..255 and rounded; for example, 0.5 gives 127.5, which rounds
        // to 128.
        string colour = Math.Round(c.r * 255) + "," + Math.Round(c.g * 255) + "," + Math.Round(c.b * 255);
        // The box is printed only when it has exactly four vertices. Vertices 0 and 2 are taken as
        // its two corners.
        string boxText = box.vertices.Length == 4 ? ", box " + Pixel(game, box.vertices[0]) + " to " + Pixel(game, box.vertices[2]) : string.Empty;
        Line("text", "colour " + colour + " at " + Pixel(game, text.vertices[0]) + boxText);
    }

    static string Pixel(Game game, Vector3 v)
    {
        // This maps x from [-screenRatio, screenRatio] to [0, width] and y from 1 at the top to -1
        // at the bottom. For example, with a 1920x1080 area, v = (0, 0) gives 960,540 and v.x =
        // screenRatio gives x 1920.
        return Math.Round((v.x / game.screenRatio + 1f) / 2f * game.screenArea.width) + "," + Math.Round((1f - v.y) / 2f * game.screenArea.height);
    }

    static void PrintSound(string key, Sound sound)
    {
        // A null sound, or one without an audio source, prints nothing.
        if (sound != null && sound.audioSource != null)
        {
            Line(key, sound.name + ", volume " + sound.audioSource.volume.ToString("0.##") + (sound.audioSource.isPlaying ? ", playing" : ", stopped"));
        }
    }
}
