/*
 * Main menu, options, new game and chapters, save and load, driven as the example host drives the
 * game: frames and clicks on the sample game, with the save folder in a temp directory.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tests in the Game collection run one after another rather than in parallel, which matters
    /// because each of them reaches the game through the static G.gameReference.
    /// </summary>
    [Collection("Game")]
    public class MenuTests : TestHost
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so every test below starts with the main
        /// menu shown.
        /// </summary>
        public MenuTests()
        {
            MainMenu();
        }

        /// <summary>
        /// Looked up on each access rather than kept, so after Restart() the tests read whatever
        /// menu the game holds then.
        /// </summary>
        static MenuGame Menu { get { return G.gameReference.menuGame; } }

        // The centre of a rectangle of the game's screen area, which the options can resize on the
        // screen.
        void ClickCentre(Rectangle rc)
        {
            Rectangle area = m_game.screenArea;
            // The centre is taken in whole area units, then scaled by screen size over area size;
            // with an area width of 1920 and a Screen.width of 960, a rectangle at x 100 of width
            // 200 gives 200 * 960 / 1920 + 0.5 = 100.5.
            Click((rc.x + rc.width / 2) * Screen.width / (float)area.width + 0.5f, (rc.y + rc.height / 2) * Screen.height / (float)area.height + 0.5f);
        }

        void ClickRow(int row)
        {
            // Row numbers are positions in the item list of whichever menu page is open, so the
            // same number opens different things on different pages.
            ClickCentre(Menu.GetItemRects()[row]);
        }

        void ClickPicture(int picture)
        {
            // Picture numbers index the chapter picker of the new-game page, in the same way as
            // rows.
            ClickCentre(Menu.GetChapterPickerRects()[picture]);
        }

        // The bar's toggle cell at the top, then its menu cell.
        void OpenMenuInGame()
        {
            Rectangle[] cells = m_game.inventoryCells;
            // Unlike ClickCentre, the cell coordinates are passed to Click unscaled, five units in
            // from the cell's corner.
            Click(cells[cells.Length - 1].x + 5, cells[cells.Length - 1].y + 5);
            Click(cells[cells.Length - 2].x + 5, cells[cells.Length - 2].y + 5);
            Assert.Equal(MenuGame.ID_MAIN, Menu.m_id);
        }

        void NewGameFromTheFirstChapter()
        {
            NewGame();
            Assert.False(Menu.IsOpen());
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
        }

        [Fact]
        public void MainMenuRowsOpenWhatTheyName()
        {
            ClickRow(5);
            Assert.Equal(MenuGame.ID_HELP, Menu.m_id);
            Assert.NotNull(m_game.helpSprite.spriteMaterial);
            // A click near the corner leaves the help page, so row 6 below is read from the main
            // menu again.
            Click(10, 10);
            ClickRow(6);
            Assert.Equal(MenuGame.ID_CREDITS, Menu.m_id);
            Frames(30);
            // The credits scroll grows with frames alone, with no click.
            Assert.True(Menu.m_creditsScroll > 0f);
            Click(10, 10);
            ClickRow(2);
            Assert.Equal(MenuGame.ID_LOADGAME, Menu.m_id);
            // Two clicks on row 4 end on the options page: the first leaves the load screen, which
            // ScenarioTests shows has five rows.
            ClickRow(4);
            ClickRow(4);
            Assert.Equal(MenuGame.ID_OPTIONS, Menu.m_id);
            // Row 11 is the options' last row, the one whose label the next test keeps as back.
            ClickRow(11);
            NewGameFromTheFirstChapter();

            OpenMenuInGame();
            ClickRow(3);
            Assert.Equal(MenuGame.ID_SAVEGAME, Menu.m_id);
            // Row 4 of the save page leads back to the main menu, whose first row offers Resume
            // while a game runs.
            ClickRow(4);
            Assert.Equal(Localization.termResume.GetText(), Menu.menuItemsText[0]);
            ClickRow(0);
            Assert.False(Menu.IsOpen());
            OpenMenuInGame();
            ClickRow(7);
            Assert.True(Application.isQuitting);
        }

        [Fact]
        public void OptionRowsChangeAndSurviveARestart()
        {
            // Rows 0 to 10 each step their own value on a click; any row whose shown value stays
            // the same fails the loop.
            ClickRow(4);
            string back = Menu.menuItemsText[11];
            for (int row = 0; row <= 10; row++)
            {
                string before = Menu.optionsValuesText[row];
                ClickRow(row);
                Assert.NotEqual(before, Menu.optionsValuesText[row]);
            }
            // The text language changed every label at once.
            Assert.NotEqual(back, Menu.menuItemsText[11]);
            Assert.Equal(Localization.termOff.GetText(), Menu.optionsValuesText[3]);
            // Copies are kept because the lists are compared again after the restart, so both
            // values and labels must be read back from what the game stored.
            string[] shown = Menu.optionsValuesText.ToArray();
            string[] labels = Menu.menuItemsText.ToArray();

            Restart();
            MainMenu();
            ClickRow(4);
            Assert.Equal(shown, Menu.optionsValuesText.ToArray());
            Assert.Equal(labels, Menu.menuItemsText.ToArray());

            // Full screen waits for apply, also when the text language rebuilt the screen.
            ClickRow(10);
            // Row 10 has just changed the text language; row 1 then chooses full screen, which
            // must not reach the screen yet.
            ClickRow(1);
            Assert.NotEqual(m_game.isFullScreen, Screen.fullScreen);
            // Row 11, the options' last row, is where the pending full-screen choice reaches the
            // screen.
            ClickRow(11);
            Assert.Equal(m_game.isFullScreen, Screen.fullScreen);
        }

        [Fact]
        public void SecondChapterOpensWhenItsBoxIsDone()
        {
            // A picture named by its file, not by an offset in the graphics file.
            m_game.chapterSprites[0].fileName = Path.Combine(Application.dataPath, "Resources", "Textures", "loading.png");
            m_game.chapterSprites[0].fileOffset = 0;
            ClickRow(1);
            Assert.Equal(MenuGame.ID_NEWGAME, Menu.m_id);
            // A width of 256 shows that the picture was read from the named file.
            Assert.Equal(256, m_game.chapterSprites[0].texture2D.width);
            // While only chapter 0 is unlocked, picture 2 does nothing and the new-game page stays
            // open; picture 1 starts the game.
            Assert.Equal(0, m_game.m_lastUnlockedChapter);
            ClickPicture(2);
            Assert.Equal(MenuGame.ID_NEWGAME, Menu.m_id);
            ClickPicture(1);
            Click(1500, 850);
            Until(() => m_game.menuDialog.dialog != null);
            Assert.Equal("owlTalk", m_game.menuDialog.dialog.m_identifier);
            Choose("Have you seen anything?");
            Choose("Thank you. Goodbye.");
            // Frames for the talk to end and the scenario to unlock chapter 1, which writes
            // chapter1.sav.
            Frames(100);
            string chapter = Path.Combine(saves, "chapter1.sav");
            Assert.Equal(1, m_game.m_lastUnlockedChapter);
            Assert.True(File.Exists(chapter));
            // Later option writes keep the chapter's start.
            byte[] start = File.ReadAllBytes(chapter);
            m_game.writeOutOptions();
            Assert.Equal(start, File.ReadAllBytes(chapter));

            // After a restart the unlock still holds: picture 2 now starts the game in the room
            // with the cinematic playing.
            Restart();
            MainMenu();
            ClickRow(1);
            ClickPicture(2);
            Assert.False(Menu.IsOpen());
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
            Assert.True(m_game.cinematicPlayer.IsActive());
        }

        [Fact]
        public void SavedGameComesBackAfterANewGame()
        {
            NewGameFromTheFirstChapter();
            // The click on the key picks it up, and the second click walks the hero somewhere else
            // before his position is noted.
            Click(900, 930);
            Frames(150);
            Click(500, 960);
            Frames(120);
            SceneObj hero = m_game.getActivePlayer().m_sceneObj;
            int x = hero.m_x1K, y = hero.m_y1K;
            Assert.Equal("key", m_game.getActivePlayer().inventory[0].identifier);
            OpenMenuInGame();
            ClickRow(3);
            // Row 1 of the save page writes slot 2, as the next assert shows.
            ClickRow(1);
            Assert.True(G.IsSaveValid(2));

            OpenMenuInGame();
            NewGameFromTheFirstChapter();
            Assert.Empty(m_game.getActivePlayer().inventory);
            OpenMenuInGame();
            ClickRow(2);
            // Row 1 of the load page reads slot 2 back.
            ClickRow(1);
            Assert.False(Menu.IsOpen());
            hero = m_game.getActivePlayer().m_sceneObj;
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
            Assert.Equal("key", m_game.getActivePlayer().inventory[0].identifier);
            // Only whole thousands are compared, so for example 512400 and 512999 both count as
            // 512.
            Assert.Equal(x / 1000, hero.m_x1K / 1000);
            Assert.Equal(y / 1000, hero.m_y1K / 1000);
        }

        [Fact]
        public void OptionValuesWrapAround()
        {
            // Each option is set at the top of its range, so one click on its row wraps it round.
            m_game.menuSoundsVolume = 10;
            m_game.menuAmbientNoiseVolume = 9;
            m_game.subtitleMode = SUBTITLE.MANUAL;
            m_game.textSize = 9;
            m_game.interfaceSize = 5;
            m_game.resolutionIndex = 2;
            ClickRow(4);
            ClickRow(0);
            // Two clicks on row 0 bring the language round to the first entry.
            ClickRow(0);
            Assert.Equal(m_game.languages[0], Menu.optionsValuesText[0]);
            // From 9, one click gives the stored value 10, shown as Off, and the next wraps the
            // stored value to 0, shown as 1.
            ClickRow(3);
            Assert.Equal(Localization.termOff.GetText(), Menu.optionsValuesText[3]);
            Assert.Equal(10, m_game.menuAmbientNoiseVolume);
            ClickRow(3);
            Assert.Equal("1", Menu.optionsValuesText[3]);
            Assert.Equal(0, m_game.menuAmbientNoiseVolume);
            ClickRow(2);
            Assert.Equal(SUBTITLE.NONE, m_game.subtitleMode);
            // Text size 9, interface size 5 and resolution index 2 each wrap to their first value
            // with one click.
            ClickRow(6);
            ClickRow(7);
            ClickRow(9);
            Assert.Equal(new[] { "1", "1", m_game.screenResolutions[0] }, new[] { Menu.optionsValuesText[6], Menu.optionsValuesText[7], Menu.optionsValuesText[9] });
        }

        [Fact]
        public void SlotFilesThatAreCutShortAreRefused()
        {
            NewGameFromTheFirstChapter();
            m_game.Save(1);
            string path = G.SaveFilePath(1);
            byte[] whole = File.ReadAllBytes(path);
            Assert.True(G.IsSaveValid(1));
            // Only the first half of the file is kept.
            File.WriteAllBytes(path, whole[..(whole.Length / 2)]);
            OpenMenuInGame();
            // Opening the load page deletes the cut file, and its row 0 then loads nothing, so the
            // page stays open.
            ClickRow(2);
            Assert.False(File.Exists(path));
            ClickRow(0);
            Assert.Equal(MenuGame.ID_LOADGAME, Menu.m_id);
        }
    }
}
