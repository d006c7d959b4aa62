/// <summary>
/// Drives a full-screen menu that switches between several screens (main list, chapter picture
/// picker, load and save slots, options, help image, scrolling credits and two splash images), with
/// m_id naming the current one and 0 meaning none is open. Open closes the previous screen,
/// loads that screen's sprites, and fills menuItemsText (plus optionsValuesText on the options
/// screen), so each row's index is the action number in ProcessUserInput. GetItemRects, GetValueRects
/// and GetChapterPickerRects work out screen rectangles from the current lists; clicks and drawing both use them.
/// Update advances the credits scroll, the options indicator fade, the splash timers and the one-time
/// intro song on each update. Draw draws the background and then the rows, pictures or credits
/// for the current screen.
/// </summary>
public class MenuGame : Menu
{
    /// <summary>
    /// Screen ids stored in m_id; they start at 1 because 0 is kept for "no screen open", which
    /// IsOpen tests.
    /// </summary>
    public const int ID_MAIN = 1;
    public const int ID_NEWGAME = 2;
    public const int ID_LOADGAME = 3;
    public const int ID_SAVEGAME = 4;
    public const int ID_OPTIONS = 5;
    public const int ID_HELP = 6;
    public const int ID_CREDITS = 7;
    public const int ID_SPLASH1 = 8;
    public const int ID_SPLASH2 = 9;

    /// <summary>
    /// Set once the first non-splash intro screen has started the menu song; nothing shown here
    /// clears it, so the song request is made at most once per instance.
    /// </summary>
    public bool m_introSongRequested;
    /// <summary>
    /// Value of G.gameReference.elapsedTime taken when the current screen opened; clicks, highlighting
    /// and splash timing compare against it.
    /// </summary>
    public float m_openTime;

    /// <summary>
    /// Current screen id, one of the ID_ constants, or 0 after Close.
    /// </summary>
    public int m_id;

    /// <summary>
    /// Row texts of the current screen; a row's index is the case number handled in
    /// ProcessUserInput, so unused rows are filled with empty strings rather than skipped.
    /// </summary>
    public System.Collections.Generic.List<string> menuItemsText = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Value texts on the options screen, one per option row at the same index; it has one item
    /// fewer than menuItemsText because the final apply row has no value.
    /// </summary>
    public System.Collections.Generic.List<string> optionsValuesText = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Four rectangles for the new-game screen in this order: left arrow, left picture, right
    /// picture, right arrow. Built by GetChapterPickerRects and set to null by Close.
    /// </summary>
    public System.Collections.Generic.List<Rectangle> chapterPickerRects;

    /// <summary>
    /// Credit lines drawn from top to bottom; a line starting with '@' is drawn in the highlight
    /// colour with the '@' removed.
    /// </summary>
    public System.Collections.Generic.List<Term> creditLines = new System.Collections.Generic.List<Term>();

    public bool m_isIntro;
    public bool m_disableSave;

    /// <summary>
    /// How far the credits have scrolled up, in pixels; reset to 0 when credits open and when the
    /// last line has left the top of the screen.
    /// </summary>
    public float m_creditsScroll;

    /// <summary>
    /// Set when the screen mode or full-screen row changes, so the apply row calls UpdateLayout
    /// only when there is something to apply; reopening a screen clears it.
    /// </summary>
    public bool m_screenModeChanged;
    public Sprite m_inventoryButtonSprite;
    /// <summary>
    /// Fade counter for the m_inventoryButtonSprite indicator on the options screen; -1 means hidden, and any other
    /// value counts up from 0 to just past 5 before it is reset to -1.
    /// </summary>
    public float m_inventoryButtonFade = -1f;

    /// <summary>
    /// Index of the picture shown on the left of the new-game screen; the right picture is m_leftChapter +
    /// 1.
    /// </summary>
    public int m_leftChapter;

    public MenuGame() { }

    /// <summary>
    /// Switches to screen id. A request for the screen that is already open does nothing unless
    /// force is set; the options rows use force to rebuild their own screen after a change that
    /// alters its rows. Close runs first so the old screen's sprites are freed and both text lists
    /// are empty before the new rows are added.
    /// </summary>
    public void Open(int id, bool intro = false, bool disableSave = false, bool force = false)
    {
        if (id == m_id && !force)
        {
            return;
        }

        Close();
        // Starts the 0.25 input delay and the splash timers from this moment.
        m_openTime = G.gameReference.elapsedTime;

        m_isIntro = intro;
        m_disableSave = disableSave;
        // A forced rebuild of the same screen keeps a screen change that waits for apply.
        m_screenModeChanged = force && m_screenModeChanged;

        this.m_id = id;
        // Hides the options indicator on every screen change.
        m_inventoryButtonFade = -1f;

        switch (m_id)
        {
            case ID_MAIN:
                // Main rows in order: 0 resume, 1 start, 2 load, 3 save, 4 options, 5 help, 6
                // credits, 7 quit. Resume is left blank in the intro or while isGameOver is set.
                menuItemsText.Add(m_isIntro || G.gameReference.isGameOver ? string.Empty : Localization.termResume.GetText());
                menuItemsText.Add(Localization.termStartGame.GetText());

                // When G.IsWebPlayer() is true, load and save are both blank and the quit row is not
                // added, so the main list has seven rows instead of eight.
                if (G.IsWebPlayer())
                {
                    menuItemsText.Add(string.Empty);
                    menuItemsText.Add(string.Empty);
                }
                else if (G.gameReference.hasSaveAndLoad)
                {
                    menuItemsText.Add(Localization.termLoadGame.GetText());

                    // Save is offered only when it is not disabled, not in the intro and isGameOver is
                    // not set. Load still shows as long as hasSaveAndLoad is true.
                    if (!disableSave && !m_isIntro && !G.gameReference.isGameOver)
                    {
                        menuItemsText.Add(Localization.termSaveGame.GetText());
                    }
                    else
                    {
                        menuItemsText.Add(string.Empty);
                    }
                }
                else
                {
                    menuItemsText.Add(string.Empty);
                    menuItemsText.Add(string.Empty);
                }

                menuItemsText.Add(Localization.termOptions.GetText());

                // Help is left blank when there is no help sprite, because opening ID_HELP reads
                // and draws that sprite.
                if (G.gameReference.helpSprite == null)
                {
                    menuItemsText.Add(string.Empty);
                }
                else
                {
                    menuItemsText.Add(Localization.termHelp.GetText());
                }

                menuItemsText.Add(Localization.termCredits.GetText());

                if (!G.IsWebPlayer())
                {
                    menuItemsText.Add(Localization.termQuit.GetText());
                }
                break;
            case ID_NEWGAME:
                // Loads the chapter pictures from the graphics asset. chapterLockedSprites is read with the index
                // range of chapterSprites, so it must be at least as long. A null asset leaves the pictures
                // unread.
                Asset asset = G.LoadAsset(G.graphicPath);
                if (asset != null)
                {
                    for (int i = 0; i < G.gameReference.chapterSprites.Length; i++)
                    {
                        if (G.gameReference.chapterSprites[i] != null)
                        {
                            G.gameReference.chapterSprites[i].Read(asset);
                        }

                        if (G.gameReference.chapterLockedSprites[i] != null)
                        {
                            G.gameReference.chapterLockedSprites[i].Read(asset);
                        }
                    }
                    asset.Close();
                }

                // Each visit to the picker starts with the first two pictures.
                m_leftChapter = 0;

                chapterPickerRects = GetChapterPickerRects();
                break;
            case ID_LOADGAME:
                // Slots are numbered 1 to 4. A slot that fails IsSaveValid is deleted before its
                // time stamp is read, so the row shows whatever the time stamp reader returns for
                // a missing file.
                for (int i = 0; i < 4; i++)
                {
                    if (!G.IsSaveValid(i + 1))
                    {
                        G.DeleteSaveFile(i + 1);
                    }

                    string timeStamp = G.readTimeStampForSavingAndLoadingGame(i + 1);
                    // Every '/' in the time stamp becomes '.' before it is shown, e.g. "01/02" is
                    // shown as "01.02".
                    timeStamp = timeStamp.Replace('/', '.');

                    menuItemsText.Add(timeStamp);
                }
                // Row 4 goes back to the main menu and row 5 resumes. In the intro, or once the
                // game has ended (isGameOver), load has no row 5.
                menuItemsText.Add(Localization.termBack.GetText());

                if (!intro && !G.gameReference.isGameOver)
                {
                    menuItemsText.Add(Localization.termReturnToGame.GetText());
                }
                break;
            case ID_SAVEGAME:
                for (int i = 0; i < 4; i++)
                {
                    if (!G.IsSaveValid(i + 1))
                    {
                        G.DeleteSaveFile(i + 1);
                    }

                    string timeStamp = G.readTimeStampForSavingAndLoadingGame(i + 1);
                    timeStamp = timeStamp.Replace('/', '.');

                    menuItemsText.Add(timeStamp);
                }
                menuItemsText.Add(Localization.termBack.GetText());
                menuItemsText.Add(Localization.termReturnToGame.GetText());
                break;
            case ID_OPTIONS:
                {
                    // Rows 0 and 1 are language rows. When isSingleLanguage is set, row 1 is blank and only
                    // row 0 is shown, under a different label.
                    if (G.gameReference.isSingleLanguage)
                    {
                        menuItemsText.Add(Localization.termLanguage.GetText());
                        optionsValuesText.Add(G.gameReference.GetVoiceLanguageName());

                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);
                    }
                    else
                    {
                        menuItemsText.Add(Localization.termVoicesLanguage.GetText());
                        optionsValuesText.Add(G.gameReference.GetVoiceLanguageName());

                        menuItemsText.Add(Localization.termTextsLanguage.GetText());
                        optionsValuesText.Add(G.gameReference.GetTextLanguageName());
                    }

                    menuItemsText.Add(Localization.termSubtitles.GetText());
                    optionsValuesText.Add(G.gameReference.GetSubtitleModeText());

                    // Volume rows 3 to 5 depend on the volumeMode mode text. "Global" shows sound and
                    // music with a blank voices row, "Separate" shows all three, and any other
                    // value blanks all three so later rows keep their indices.
                    if (G.gameReference.volumeMode == "Global")
                    {
                        menuItemsText.Add(Localization.termSounds.GetText());
                        // A volume of 0 shows the termOff text, which is also the text for the
                        // full-screen row when isFullScreen is false; any other volume is shown as its
                        // number.
                        optionsValuesText.Add(G.gameReference.menuSoundsVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSoundsVolume.ToString());

                        menuItemsText.Add(Localization.termMusic.GetText());
                        optionsValuesText.Add(G.gameReference.menuSongVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSongVolume.ToString());

                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);
                    }
                    else if (G.gameReference.volumeMode == "Separate")
                    {
                        menuItemsText.Add(Localization.termSounds.GetText());
                        optionsValuesText.Add(G.gameReference.menuSoundsVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSoundsVolume.ToString());

                        menuItemsText.Add(Localization.termMusic.GetText());
                        optionsValuesText.Add(G.gameReference.menuSongVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSongVolume.ToString());

                        menuItemsText.Add(Localization.termVoices.GetText());
                        optionsValuesText.Add(G.gameReference.menuVoicesVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuVoicesVolume.ToString());
                    }
                    else
                    {
                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);

                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);

                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);
                    }

                    menuItemsText.Add(Localization.termTextSize.GetText());
                    // Text size and interface size are stored from 0 and shown from 1, so a stored 0
                    // reads "1".
                    optionsValuesText.Add((G.gameReference.textSize + 1).ToString());

                    menuItemsText.Add(Localization.termInterfaceSize.GetText());
                    optionsValuesText.Add((G.gameReference.interfaceSize + 1).ToString());

                    menuItemsText.Add(Localization.termGraphicsQuality.GetText());
                    optionsValuesText.Add(G.gameReference.GetQualityText());

                    // The screen mode and full-screen rows appear only when G.CanChangeScreenMode() is true and
                    // G.IsWebPlayer() is false; otherwise blank rows keep the apply row at index 11.
                    if (G.CanChangeScreenMode() && !G.IsWebPlayer())
                    {
                        menuItemsText.Add(Localization.termScreenMode.GetText());
                        // A resolutionIndex of -1 is shown as entry 0 of the resolution list.
                        optionsValuesText.Add(G.gameReference.screenResolutions[G.gameReference.resolutionIndex == -1 ? 0 : G.gameReference.resolutionIndex]);

                        menuItemsText.Add(Localization.termFullScreen.GetText());
                        optionsValuesText.Add(G.gameReference.isFullScreen ? Localization.termOn.GetText() : Localization.termOff.GetText());
                    }
                    else
                    {
                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);

                        menuItemsText.Add(string.Empty);
                        optionsValuesText.Add(string.Empty);
                    }

                    // Apply row (index 11). It has no value text, so GetItemRects centres it instead of
                    // aligning it right.
                    menuItemsText.Add(Localization.termBack.GetText());
                    break;
                }
            case ID_CREDITS:
                // Credits always start scrolling from the bottom of the screen.
                m_creditsScroll = 0f;

                break;
            case ID_SPLASH1:
            case ID_SPLASH2:
                break;
            case ID_HELP:
                // Reads the help image into helpSprite; main only offers this row when that
                // sprite exists.
                Asset help_asset = G.LoadAsset(G.graphicPath);
                if (help_asset != null)
                {
                    G.gameReference.helpSprite.Read(help_asset);
                    help_asset.Close();
                }
                break;
        }
    }

    /// <summary>
    /// Frees sprites that only the current screen uses, then sets m_id to 0 and empties both text
    /// lists, so IsOpen is false until a screen is opened again. Splash sprites are freed when
    /// leaving a splash, so each splash is shown only once in a row.
    /// </summary>
    public void Close()
    {
        switch (m_id)
        {
            case ID_NEWGAME:
                chapterPickerRects = null;

                for (int i = 0; i < G.gameReference.chapterSprites.Length; i++)
                {
                    if (G.gameReference.chapterSprites[i] != null)
                    {
                        G.gameReference.chapterSprites[i].Unload();
                    }

                    if (G.gameReference.chapterLockedSprites[i] != null)
                    {
                        G.gameReference.chapterLockedSprites[i].Unload();
                    }
                }
                break;
            case ID_SPLASH1:
                G.gameReference.splashScreens[0].Unload();
                break;
            case ID_SPLASH2:
                G.gameReference.splashScreens[1].Unload();
                break;
            case ID_HELP:
                G.gameReference.helpSprite.Unload();
                break;
        }

        this.m_id = 0;
        menuItemsText.Clear();
        optionsValuesText.Clear();
    }

    /// <summary>
    /// True while any screen is open, that is while m_id is not 0.
    /// </summary>
    public bool IsOpen()
    {
        return !(m_id == 0);
    }

    /// <summary>
    /// True only for the screens that are built from clickable rows or pictures: main, new game,
    /// load, save and options.
    /// </summary>
    public bool IsChoiceScreen()
    {
        switch (m_id)
        {
            case ID_MAIN:
            case ID_NEWGAME:
            case ID_LOADGAME:
            case ID_SAVEGAME:
            case ID_OPTIONS:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Lays out one rectangle per row of menuItemsText, centred vertically as a block. Each
    /// row's step is twice (int)(textHeight / 1.75), and the last row only adds one step to the
    /// block height. For example, three rows 35 high give a step of 20, so rows sit at 0, 40 and 80
    /// and the block is 100 high; on a 600-high screen they move down by 250 to 250, 290 and 330.
    /// </summary>
    public System.Collections.Generic.List<Rectangle> GetItemRects()
    {
        int width = G.gameReference.screenArea.width,
            height = G.gameReference.screenArea.height;

        System.Collections.Generic.List<Rectangle> rects = new System.Collections.Generic.List<Rectangle>();

        Rectangle rect = new Rectangle();
        int offsetY = 0;

        for (int i = 0; i < menuItemsText.Count; i++)
        {
            Point textSize = G.gameReference.GetFont().GetTextSize(menuItemsText[i]);
            rect.width = textSize.x;
            rect.height = textSize.y;
            rect.y = offsetY;
            // Option labels are right-aligned to end 8 pixels left of centre, across from their
            // values, which start 8 pixels right of centre. The last row and every other screen's
            // rows are centred.
            if (m_id == ID_OPTIONS && i < menuItemsText.Count - 1)
            {
                rect.x = width / 2 - rect.width - 8;
            }
            else
            {
                rect.x = width / 2 - rect.width / 2;
            }
            rects.Add(rect);

            if (i == menuItemsText.Count - 1)
            {
                offsetY = rect.y + (int)(rect.height / 1.75f);
            }
            else
            {
                offsetY = rect.y + (int)(rect.height / 1.75f) * 2;
            }
        }

        offsetY = height / 2 - offsetY / 2;

        for (int i = 0; i < menuItemsText.Count; i++)
        {
            rect = rects[i];
            rect.y += offsetY;
            rects[i] = rect;
        }

        return rects;
    }

    /// <summary>
    /// Places each options value text 8 pixels right of the screen centre, level with the row of
    /// mainRects at the same index. It returns an empty list on screens with no value texts.
    /// </summary>
    public System.Collections.Generic.List<Rectangle> GetValueRects(System.Collections.Generic.List<Rectangle> mainRects)
    {
        int width = G.gameReference.screenArea.width;

        System.Collections.Generic.List<Rectangle> rects = new System.Collections.Generic.List<Rectangle>();

        Rectangle rect = new Rectangle();

        for (int i = 0; i < optionsValuesText.Count; i++)
        {
            Point textSize = G.gameReference.GetFont().GetTextSize(optionsValuesText[i]);
            rect.width = textSize.x;
            rect.height = textSize.y;
            rect.x = width / 2 + 8;
            rect.y = mainRects[i].y;

            rects.Add(rect);
        }

        return rects;
    }

    /// <summary>
    /// Lays out the picker as arrow, picture, picture, arrow, sized from the screen height and
    /// centred. For a 800x600 screen: gap 6, arrow gap 24, arrows 60, pictures 270. Left = 400 - 60
    /// - 24 - 270 - 3 = 43, so x positions are 43, 127, 403 and 697, and the right arrow ends at
    /// 757, leaving 43 pixels on each side.
    /// </summary>
    public System.Collections.Generic.List<Rectangle> GetChapterPickerRects()
    {
        int width = G.gameReference.screenArea.width,
            height = G.gameReference.screenArea.height;

        int pictureGap = (int)(height * 0.01f),
            arrowGap = (int)(height * 0.04f),
            arrowSize = (int)(height * 0.1f),
            pictureSize = (int)(height * 0.45f);

        int left = width / 2 - arrowSize - arrowGap - pictureSize - pictureGap / 2,
            pictureTop = height / 2 - pictureSize / 2,
            arrowTop = height / 2 - arrowSize / 2;

        System.Collections.Generic.List<Rectangle> rects = new System.Collections.Generic.List<Rectangle>();

        Rectangle rect = new Rectangle();

        rect.y = arrowTop;
        rect.x = left;
        rect.width = arrowSize;
        rect.height = arrowSize;
        rects.Add(rect);

        rect.y = pictureTop;
        rect.x += arrowSize + arrowGap;
        rect.width = pictureSize;
        rect.height = pictureSize;
        rects.Add(rect);

        rect.y = pictureTop;
        rect.x += pictureSize + pictureGap;
        rect.width = pictureSize;
        rect.height = pictureSize;
        rects.Add(rect);

        rect.y = arrowTop;
        rect.x += pictureSize + arrowGap;
        rect.width = arrowSize;
        rect.height = arrowSize;
        rects.Add(rect);

        return rects;
    }

    /// <summary>
    /// Used when a new game starts without a chosen chapter. In the intro it only stops the song;
    /// otherwise it calls Reset. In both cases the menu then closes.
    /// </summary>
    public void StartNewGame()
    {
        if (m_isIntro)
        {
            G.gameReference.doStopSong();
            Close();
        }
        else
        {
            G.gameReference.Reset();
            Close();
        }
    }

    /// <summary>
    /// Handles a click at x, y. It ignores clicks until 0.25 of elapsedTime has passed since the screen
    /// opened, so the click that opened a screen cannot also pick one of its rows. The first
    /// rectangle containing the point decides the action. A click that hits no rectangle closes the
    /// picker, credits or help, or skips a splash that has no timer.
    /// </summary>
    public void ProcessUserInput(int x, int y)
    {
        if (!IsOpen() || G.gameReference.elapsedTime - m_openTime < 0.25f)
        {
            return;
        }

        System.Collections.Generic.List<Rectangle> rects;
        // The picker is hit-tested against its arrow and picture rectangles; every other screen
        // uses the text rows. Blank rows still get rectangles, which keeps the indices aligned.
        switch (m_id)
        {
            case ID_NEWGAME:
                rects = GetChapterPickerRects();
                break;
            default:
                rects = GetItemRects();
                break;
        }

        for (int i = 0; i < rects.Count; i++)
        {
            if (rects[i].Contains(x,y))
            {
                switch (m_id)
                {
                    case ID_MAIN:
                        switch (i)
                        {
                            case 0:// resume game
                                Close();
                                break;
                            case 1:// start game
                                // With no chapter pictures (chapterCount is 0), start skips the picker and
                                // begins at once.
                                if (G.gameReference.chapterCount == 0)
                                {
                                    StartNewGame();
                                }
                                else
                                {
                                    Open(ID_NEWGAME, m_isIntro, m_disableSave);
                                }
                                break;
                            case 2:// load game
                                Open(ID_LOADGAME, m_isIntro, m_disableSave);
                                break;
                            case 3:// save game
                                Open(ID_SAVEGAME, m_isIntro, m_disableSave);
                                break;
                            case 4:// options
                                Open(ID_OPTIONS, m_isIntro, m_disableSave);
                                break;
                            case 5:// help
                                Open(ID_HELP, m_isIntro, m_disableSave);
                                break;
                            case 6:// credits
                                Open(ID_CREDITS, m_isIntro, m_disableSave);
                                break;
                            case 7:// quit
                                UnityEngine.Application.Quit();
                                break;
                        }
                        break;
                    case ID_NEWGAME:
                        switch (i)
                        {
                            case 0:// back
                                // The left arrow stops at the first picture.
                                if (m_leftChapter > 0)
                                {
                                    m_leftChapter--;
                                }
                                break;
                            case 1:
                            case 2:
                                // Clicking the right picture picks the index one past m_leftChapter. A
                                // chapter can be picked only if it has a picture and its index is
                                // at most m_lastUnlockedChapter, or if isDeveloperMode is set. A chapterBoxIds entry of 0
                                // for that chapter takes the StartNewGame path instead of Load.
                                int temp_index = m_leftChapter;

                                if (i == 2)
                                {
                                    temp_index++;
                                }

                                if (temp_index < G.gameReference.chapterCount && (temp_index <= G.gameReference.m_lastUnlockedChapter || G.gameReference.isDeveloperMode))
                                {
                                    if (G.gameReference.chapterBoxIds[temp_index] == 0)
                                    {
                                        StartNewGame();
                                    }
                                    else
                                    {
                                        if (m_isIntro)
                                        {
                                            G.gameReference.doStopSong();
                                        }

                                        G.gameReference.Load(temp_index, true);

                                        Close();
                                    }
                                }

                                break;
                            case 3:
                                // The right arrow moves only while a picture exists past the
                                // current right one. With 5 pictures, m_leftChapter stops at 3, so the
                                // right picture index stops at 4.
                                if (m_leftChapter + 2 < G.gameReference.chapterCount)
                                {
                                    m_leftChapter++;
                                }
                                break;
                        }
                        break;
                    case ID_LOADGAME:
                        switch (i)
                        {
                            case 0:// slot 1
                            case 1:// slot 2
                            case 2:// slot 3
                            case 3:// slot 4
                                // A load slot acts only if IsSaveValid accepts it; otherwise the
                                // click does nothing and the menu stays open.
                                if (G.IsSaveValid(i + 1))
                                {
                                    if (m_isIntro)
                                    {
                                        G.gameReference.doStopSong();
                                    }
                                    G.gameReference.Load(i + 1, false);
                                    Close();
                                }
                                break;
                            case 4:// back
                                Open(ID_MAIN, m_isIntro, m_disableSave);
                                break;
                            case 5:// resume
                                Close();
                                break;
                        }
                        break;
                    case ID_SAVEGAME:
                        switch (i)
                        {
                            case 0:// slot 1
                            case 1:// slot 2
                            case 2:// slot 3
                            case 3:// slot 4
                                // Saves to slot i + 1 and closes. No check is made on whether the
                                // slot already holds a save.
                                G.gameReference.Save(i + 1);
                                Close();
                                break;
                            case 4:// back
                                Open(ID_MAIN, m_isIntro, m_disableSave);
                                break;
                            case 5:// resume
                                Close();
                                break;
                        }
                        break;
                    case ID_OPTIONS:
                        switch (i)
                        {
                            case 0:// voice language
                                // Moves through languages and wraps to 0 after the last entry. When
                                // isSingleLanguage is set, textLanguage follows, and the screen is
                                // rebuilt with force so row 0's text comes from GetVoiceLanguageName
                                // again.
                                G.gameReference.voiceLanguage++;
                                if (G.gameReference.voiceLanguage >= G.gameReference.languages.Length)
                                {
                                    G.gameReference.voiceLanguage = 0;
                                }

                                if (G.gameReference.isSingleLanguage)
                                {
                                    G.gameReference.textLanguage = G.gameReference.voiceLanguage;
                                }

                                optionsValuesText[i] = G.gameReference.languages[G.gameReference.voiceLanguage];
                                G.gameReference.writeOutOptions();

                                if (G.gameReference.isSingleLanguage)
                                {
                                    Open(ID_OPTIONS, m_isIntro, m_disableSave, true);
                                }
                                break;
                            case 1:// text language
                                // Moves through the same languages list for textLanguage, saves, and then
                                // rebuilds the options screen with force, since an unforced call
                                // for the open screen would return at once.
                                G.gameReference.textLanguage++;
                                if (G.gameReference.textLanguage >= G.gameReference.languages.Length)
                                {
                                    G.gameReference.textLanguage = 0;
                                }
                                optionsValuesText[i] = G.gameReference.languages[G.gameReference.textLanguage];

                                G.gameReference.writeOutOptions();

                                Open(ID_OPTIONS, m_isIntro, m_disableSave, true);
                                break;
                            case 2:// subtitles
                                G.gameReference.subtitleMode++;
                                // Cycles the subtitle setting from NONE up to SUBTITLE.MANUAL and
                                // then back to NONE.
                                if (G.gameReference.subtitleMode > SUBTITLE.MANUAL)
                                {
                                    G.gameReference.subtitleMode = SUBTITLE.NONE;
                                }

                                optionsValuesText[i] = G.gameReference.GetSubtitleModeText();

                                G.gameReference.writeOutOptions();
                                break;
                            case 3:// sounds
                                // Steps from 0 to 10 and wraps to 0 after 10. The ambient volume
                                // is stepped and wrapped the same way, so the two keep the same
                                // gap between them. The new ambient level is applied to a
                                // soundtrack only if one exists.
                                G.gameReference.menuSoundsVolume++;
                                if (G.gameReference.menuSoundsVolume >= 11)
                                {
                                    G.gameReference.menuSoundsVolume = 0;
                                }

                                G.gameReference.menuAmbientNoiseVolume++;
                                if (G.gameReference.menuAmbientNoiseVolume >= 11)
                                {
                                    G.gameReference.menuAmbientNoiseVolume = 0;
                                }

                                optionsValuesText[i] = G.gameReference.menuSoundsVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSoundsVolume.ToString();

                                G.gameReference.writeOutOptions();

                                if (G.gameReference.ambientNoiseSoundtrack != null)
                                {
                                    G.gameReference.ambientNoiseSoundtrack.SetVolume(G.gameReference.menuAmbientNoiseVolume);
                                }
                                break;
                            case 4:// music
                                // Music volume steps 0 to 10 and wraps; an existing song
                                // soundtrack is given the new level at once.
                                G.gameReference.menuSongVolume++;
                                if (G.gameReference.menuSongVolume >= 11)
                                {
                                    G.gameReference.menuSongVolume = 0;
                                }

                                optionsValuesText[i] = G.gameReference.menuSongVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuSongVolume.ToString();

                                G.gameReference.writeOutOptions();

                                if (G.gameReference.songSoundtrack != null)
                                {
                                    G.gameReference.songSoundtrack.SetVolume(G.gameReference.menuSongVolume);
                                }
                                break;
                            case 5:// voices
                                G.gameReference.menuVoicesVolume++;
                                if (G.gameReference.menuVoicesVolume >= 11)
                                {
                                    G.gameReference.menuVoicesVolume = 0;
                                }

                                optionsValuesText[i] = G.gameReference.menuVoicesVolume == 0 ? Localization.termOff.GetText() : G.gameReference.menuVoicesVolume.ToString();

                                G.gameReference.writeOutOptions();
                                break;
                            case 6: // text size
                                // Text size steps 0 to 9 and is shown as 1 to 10. The change is
                                // applied through ApplyTextSize and UpdateLayout before the
                                // options are written.
                                G.gameReference.textSize++;
                                if (G.gameReference.textSize > 9)
                                {
                                    G.gameReference.textSize = 0;
                                }

                                optionsValuesText[i] = (G.gameReference.textSize + 1).ToString();

                                G.gameReference.ApplyTextSize();
                                G.gameReference.UpdateLayout(false);

                                G.gameReference.writeOutOptions();
                                break;
                            case 7: // interface size
                                // Interface size steps 0 to 5 and is shown as 1 to 6. Setting m_inventoryButtonFade
                                // to 0 starts the m_inventoryButtonSprite indicator fade that Update and Draw drive.
                                G.gameReference.interfaceSize++;
                                if (G.gameReference.interfaceSize > 5)
                                {
                                    G.gameReference.interfaceSize = 0;
                                }

                                optionsValuesText[i] = (G.gameReference.interfaceSize + 1).ToString();

                                G.gameReference.ApplyInterfaceSize();
                                G.gameReference.UpdateLayout(false);

                                G.gameReference.writeOutOptions();

                                m_inventoryButtonFade = 0f;
                                break;
                            case 8: // graphic quality
                                G.gameReference.quality++;
                                // Quality cycles from HIGH to LOW and back to HIGH. Only HIGH uses
                                // frame rate G.FRAME_RATE_HIGH with vsync on every refresh; every other level
                                // uses G.FRAME_RATE_LOW with vsync off.
                                if (G.gameReference.quality > QUALITY.LOW)
                                {
                                    G.gameReference.quality = QUALITY.HIGH;
                                }

                                UnityEngine.Application.targetFrameRate = G.gameReference.quality == QUALITY.HIGH ? G.FRAME_RATE_HIGH : G.FRAME_RATE_LOW;
                                UnityEngine.QualitySettings.vSyncCount = G.gameReference.quality == QUALITY.HIGH ? 1 : 0;

                                optionsValuesText[i] = G.gameReference.GetQualityText();

                                G.gameReference.writeOutOptions();
                                break;
                            case 9: // screen mode
                                // A stored -1 is treated as 0 before stepping, so the first click
                                // moves to entry 1. The index wraps to 0 at the end of
                                // screenResolutions.
                                if (G.gameReference.resolutionIndex == -1)
                                {
                                    G.gameReference.resolutionIndex = 0;
                                }

                                G.gameReference.resolutionIndex++;

                                if (G.gameReference.resolutionIndex >= G.gameReference.screenResolutions.Count)
                                {
                                    G.gameReference.resolutionIndex = 0;
                                }

                                optionsValuesText[i] = G.gameReference.screenResolutions[G.gameReference.resolutionIndex];

                                G.gameReference.writeOutOptions();

                                // Screen mode and full screen are saved at once but applied only
                                // by the apply row.
                                m_screenModeChanged = true;

                                break;
                            case 10: // full screen
                                G.gameReference.isFullScreen = !G.gameReference.isFullScreen;

                                optionsValuesText[i] = G.gameReference.isFullScreen ? Localization.termOn.GetText() : Localization.termOff.GetText();

                                G.gameReference.writeOutOptions();

                                m_screenModeChanged = true;
                                break;
                            case 11:// apply
                                // Apply calls UpdateLayout only if the screen mode or full screen
                                // changed, then goes back to main, which clears m_screenModeChanged.
                                if (m_screenModeChanged)
                                {
                                    G.gameReference.UpdateLayout(false);
                                }

                                Open(ID_MAIN, m_isIntro, m_disableSave);
                                break;
                        }
                        break;
                }
                // Stops after one handled hit. Many actions close or rebuild the screen, so the
                // rectangles from before the click no longer match the lists.
                return;
            }
        }


        switch (m_id)
        {
            case ID_NEWGAME:
            case ID_CREDITS:
            case ID_HELP:
                Open(ID_MAIN, m_isIntro, m_disableSave);
                break;
            case ID_SPLASH1:
                // A splash with a duration of 0 waits for a click. Splash one goes to splash two
                // if that sprite exists, otherwise to main.
                if (G.gameReference.splashDurations[0] == 0f)
                {
                    if (G.gameReference.splashScreens[1] == null)
                    {
                        Open(ID_MAIN, m_isIntro, m_disableSave);
                    }
                    else
                    {
                        Open(ID_SPLASH2, m_isIntro, m_disableSave);
                    }
                }
                break;
            case ID_SPLASH2:
                if (G.gameReference.splashDurations[1] == 0f)
                {
                    Open(ID_MAIN, m_isIntro, m_disableSave);
                }
                break;
        }
    }

    /// <summary>
    /// Per-update step that runs before the base update. It starts the intro song once, advances
    /// the options indicator fade and the credits scroll, and moves on from a timed splash.
    /// </summary>
    public override void Update()
    {
        if (IsOpen())
        {
            // The song waits until the intro reaches a non-splash screen. It is requested only
            // when playMenuSong is set and no music is already playing.
            if (m_isIntro && !m_introSongRequested && m_id != ID_SPLASH1 && m_id != ID_SPLASH2)
            {
                m_introSongRequested = true;

                if (G.gameReference.playMenuSong && !G.gameReference.isMusicOn())
                {
                    G.gameReference.doPlaySong("MENU", 1f);
                }
            }

            if (m_id == ID_OPTIONS && m_inventoryButtonSprite != null && m_inventoryButtonFade != -1f)
            {
                // The fade counter grows by deltaTime each update, and once it passes 5 it is
                // set back to -1, which hides the indicator.
                m_inventoryButtonFade += G.gameReference.deltaTime;

                if (m_inventoryButtonFade > 5f)
                {
                    m_inventoryButtonFade = -1f;
                }
            }

            if (m_id == ID_CREDITS)
            {
                // Scroll speed grows with screen height: for a 600-pixel screen, m_creditsScroll grows by 30
                // times deltaTime per update.
                m_creditsScroll += G.gameReference.deltaTime * (G.gameReference.screenArea.height / 20f);
            }

            if (m_id == ID_SPLASH1)
            {
                // A nonzero splash duration ends the splash once elapsedTime has moved that far past m_openTime;
                // a duration of 0 leaves it to a click.
                if (G.gameReference.splashDurations[0] != 0f && G.gameReference.elapsedTime - m_openTime >= G.gameReference.splashDurations[0])
                {
                    if (G.gameReference.splashScreens[1] == null)
                    {
                        Open(ID_MAIN, m_isIntro, m_disableSave);
                    }
                    else
                    {
                        Open(ID_SPLASH2, m_isIntro, m_disableSave);
                    }
                }
            }
            else if (m_id == ID_SPLASH2 && G.gameReference.splashDurations[1] != 0f && G.gameReference.elapsedTime - m_openTime >= G.gameReference.splashDurations[1])
            {
                Open(ID_MAIN, m_isIntro, m_disableSave);
            }
        }
        base.Update();
    }

    /// <summary>
    /// Draws the current screen over a full-screen background, then the picker pictures, the
    /// options indicator, and either the credits or the text rows with their values, before the
    /// base drawing.
    /// </summary>
    public override void Draw()
    {
        if (IsOpen())
        {
            // Hover highlighting uses the same 0.25 delay as clicks, so rows do not light up
            // before they can be picked.
            bool showHighlight = (G.gameReference.elapsedTime - m_openTime) > 0.25f;

            Rectangle backgroundRect = new Rectangle();
            backgroundRect.width = G.gameReference.screenArea.width;
            backgroundRect.height = G.gameReference.screenArea.height;
            // With a width equal to the screen width this is always 0; the background covers the
            // whole screen area.
            backgroundRect.x = G.gameReference.screenArea.width / 2 - backgroundRect.width / 2;
            backgroundRect.y = 0;

            G.ClearTransparent();
            switch (m_id)
            {
                case ID_NEWGAME:
                    break;
                case ID_SPLASH1:
                    G.graphicDevice.DrawSprite(G.gameReference.splashScreens[0].spriteMaterial, backgroundRect, 1f);
                    break;
                case ID_SPLASH2:
                    G.graphicDevice.DrawSprite(G.gameReference.splashScreens[1].spriteMaterial, backgroundRect, 1f);
                    break;
                case ID_HELP:
                    G.graphicDevice.DrawSprite(G.gameReference.helpSprite.spriteMaterial, backgroundRect, 1f);
                    break;
                default:
                    G.graphicDevice.DrawSprite(G.gameReference.menuSprite.spriteMaterial, backgroundRect, 1f);
                    break;
            }

            if (m_id == ID_NEWGAME)
            {
                int pictureCount = G.gameReference.chapterCount;

                // The grey arrow variants (itemLeftDisabledSprite and itemRightDisabledSprite) are drawn when
                // the picker cannot move further in that direction, using the same tests as the
                // click handler.
                Sprite arrow = m_leftChapter > 0 ? G.gameReference.itemLeftSprite : G.gameReference.itemLeftDisabledSprite;
                G.graphicDevice.DrawSprite(arrow.spriteMaterial, chapterPickerRects[0], 1f);

                arrow = m_leftChapter + 2 < G.gameReference.chapterCount ? G.gameReference.itemRightSprite : G.gameReference.itemRightDisabledSprite;
                G.graphicDevice.DrawSprite(arrow.spriteMaterial, chapterPickerRects[3], 1f);

                UnityEngine.Debug.Log("iLeftPic = " + m_leftChapter);
                UnityEngine.Debug.Log("G.gameReference.m_lastUnlockedChapter = " + G.gameReference.m_lastUnlockedChapter);

                if (m_leftChapter < pictureCount)
                {
                    // A picture that cannot be picked is drawn from chapterLockedSprites at full alpha when that
                    // entry exists (usingBlackAndWhite). Without it, the normal chapterSprites picture is
                    // drawn at 0.3 alpha.
                    bool available = m_leftChapter <= G.gameReference.m_lastUnlockedChapter || G.gameReference.isDeveloperMode;

                    bool usingBlackAndWhite = false;

                    Sprite sprite = null;
                    if (available || G.gameReference.chapterLockedSprites[m_leftChapter] == null)
                    {
                        sprite = G.gameReference.chapterSprites[m_leftChapter];
                    }
                    else
                    {
                        sprite = G.gameReference.chapterLockedSprites[m_leftChapter];
                        usingBlackAndWhite = true;
                    }


                    if (sprite != null)
                    {
                        float alpha = available || usingBlackAndWhite ? 1f : 0.3f;

                        G.graphicDevice.DrawSprite(sprite.spriteMaterial, chapterPickerRects[1], alpha);
                    }
                }

                // The right slot is drawn only when a picture exists at m_leftChapter + 1, so an odd last
                // picture leaves it empty.
                int rightIndex = m_leftChapter + 1;
                if (rightIndex < pictureCount)
                {
                    bool available = rightIndex <= G.gameReference.m_lastUnlockedChapter || G.gameReference.isDeveloperMode;

                    bool usingBlackAndWhite = false;

                    Sprite sprite = null;
                    if (available || G.gameReference.chapterLockedSprites[rightIndex] == null)
                    {
                        sprite = G.gameReference.chapterSprites[rightIndex];
                    }
                    else
                    {
                        sprite = G.gameReference.chapterLockedSprites[rightIndex];
                        usingBlackAndWhite = true;
                    }


                    if (sprite != null)
                    {
                        float alpha = available || usingBlackAndWhite ? 1f : 0.3f;

                        G.graphicDevice.DrawSprite(sprite.spriteMaterial, chapterPickerRects[2], alpha);
                    }
                }
            }

            if (m_id == ID_OPTIONS && m_inventoryButtonSprite != null && m_inventoryButtonFade != -1f)
            {
                Rectangle previewRect = new Rectangle(G.gameReference.screenArea.width - 10 - G.gameReference.inventoryCellWidth, 10, G.gameReference.inventoryCellWidth, G.gameReference.inventoryCellHeight);

                // The indicator is fully opaque while the counter is below 3 and then fades
                // linearly to 0 at 5. For example, a counter of 4 gives alpha 1 - 1/2 = 0.5.
                float alpha = m_inventoryButtonFade < 3f ? 1f : 1f - (m_inventoryButtonFade - 3f) / (5f - 3f);

                G.graphicDevice.DrawSprite(m_inventoryButtonSprite.spriteMaterial, previewRect, alpha);
            }

            if (m_id == ID_CREDITS)
            {
                FontType fontType = G.gameReference.latinFont;
                Point point;
                point.x = point.y = 0;
                // Lines are laid out from the bottom of the screen minus the scroll distance, so a
                // larger m_creditsScroll moves every line up.
                int top = G.gameReference.screenArea.height - (int)m_creditsScroll;

                for (int i = 0; i < creditLines.Count; i++)
                {
                    string text = creditLines[i].GetText();

                    // An empty credit line becomes a space so the '@' test on its first character
                    // cannot go out of range.
                    if (text == string.Empty)
                    {
                        text = " ";
                    }

                    UnityEngine.Color color = text[0] == '@' ? G.gameReference.creditsHighlightColor : G.gameReference.creditsNormalColor;

                    if (text[0] == '@')
                    {
                        text = text.Substring(1);
                    }

                    point = fontType.GetTextSize(text);

                    // A line with no measured height still moves down by m_lineDistance times the font size,
                    // so blank lines leave a gap.
                    if (point.y == 0)
                    {
                        top += (int)(fontType.m_lineDistance * fontType.m_fontSize);
                    }
                    else
                    {
                        int left = G.gameReference.screenArea.width / 2 - point.x / 2;
                        fontType.DrawText(text, left, top, color, 1f);
                        top += point.y;
                    }
                }

                // point holds the size of the last line measured. Once top is above minus that
                // line's height, the last line has left the top of the screen and the scroll
                // restarts from the bottom.
                if (top < -point.y)
                {
                    m_creditsScroll = 0f;
                }
            }
            else
            {
                FontType fontType = G.gameReference.GetFont();
                // Text rows are laid out again each frame with GetItemRects. The picker, splash and help
                // screens have empty lists, so nothing is drawn here for them. The highlight
                // colour marks the row under the player's pointer position.
                System.Collections.Generic.List<Rectangle> rects = GetItemRects();
                for (int i = 0; i < rects.Count; i++)
                {
                    UnityEngine.Color color = showHighlight && rects[i].Contains(G.gameReference.pointerX, G.gameReference.pointerY) ?
                        G.gameReference.creditsHighlightColor :
                        G.gameReference.creditsNormalColor;

                    fontType.DrawText(menuItemsText[i], rects[i].x, rects[i].y, color, 1f);
                }

                // Value texts exist only on the options screen; they share each label's vertical
                // position and use optionsValuesColor without highlighting.
                rects = GetValueRects(rects);
                for (int i = 0; i < rects.Count; i++)
                {
                    fontType.DrawText(optionsValuesText[i], rects[i].x, rects[i].y, G.gameReference.optionsValuesColor, 1f);
                }
            }
        }

        base.Draw();
    }
}
