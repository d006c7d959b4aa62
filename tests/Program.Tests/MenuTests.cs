/*
 * Main menu, options, new game and chapters, save and load, driven as the example host drives the
 * game: frames and clicks on the sample game, with the save folder in a temp directory.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Game")]
    public class MenuTests : IDisposable
    {
        string m_saves = Directory.CreateTempSubdirectory().FullName;
        TestHost m_host;

        public MenuTests()
        {
            Application.dataPath = null;
            Application.persistentDataPath = m_saves;
            Start();
        }

        public void Dispose()
        {
            m_host.Dispose();
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.fullScreen = false;
            Application.persistentDataPath = null;
            Directory.Delete(m_saves, true);
        }

        static Game Game { get { return G.paoGameReference; } }
        static MenuGame Menu { get { return G.paoGameReference._206; } }

        // A restart of the example: the splash passes and the main menu opens.
        void Start()
        {
            if (m_host != null)
            {
                m_host.Dispose();
            }
            m_host = new TestHost();
            Frames(70);
            Assert.Equal(MenuGame.ID_MAIN, Menu.m_id);
        }

        void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                m_host.Frame();
            }
        }

        // A click at a point of the game's screen area, then a few frames.
        void Click(int x, int y)
        {
            Rectangle view = G.pao_screenView;
            Rectangle area = Game.paoScreenArea;
            Input.mousePosition = new Vector3(x * view.width / (float)area.width + 0.5f, (area.height - y) * view.height / (float)area.height - 0.5f, 0f);
            Input.SetMouseButton(0, true);
            m_host.Frame();
            Input.SetMouseButton(0, false);
            Frames(10);
        }

        void ClickRow(int row)
        {
            Rectangle rc = Menu.__200()[row];
            Click(rc.x + rc.width / 2, rc.y + rc.height / 2);
        }

        void ClickPicture(int picture)
        {
            Rectangle rc = Menu.__202()[picture];
            Click(rc.x + rc.width / 2, rc.y + rc.height / 2);
        }

        // The bar's toggle cell at the top, then its menu cell.
        void OpenMenuInGame()
        {
            Rectangle[] cells = Game.paoInventoryCells;
            Click(cells[cells.Length - 1].x + 5, cells[cells.Length - 1].y + 5);
            Click(cells[cells.Length - 2].x + 5, cells[cells.Length - 2].y + 5);
            Assert.Equal(MenuGame.ID_MAIN, Menu.m_id);
        }

        void NewGameFromTheFirstChapter()
        {
            ClickRow(1);
            ClickPicture(1);
            Frames(5);
            Assert.False(Menu.paoIsValid());
            Assert.Equal("room", Game.paoOpenFile55().pao_identifier);
        }

        [Fact]
        public void MainMenuRowsOpenWhatTheyName()
        {
            ClickRow(5);
            Assert.Equal(MenuGame.ID_HELP, Menu.m_id);
            Assert.NotNull(Game.paoHelpSprite.paoSpriteMaterial);
            Click(10, 10);
            ClickRow(6);
            Assert.Equal(MenuGame.ID_CREDITS, Menu.m_id);
            Frames(30);
            Assert.True(Menu._337 > 0f);
            Click(10, 10);
            ClickRow(2);
            Assert.Equal(MenuGame.ID_LOADGAME, Menu.m_id);
            ClickRow(4);
            ClickRow(4);
            Assert.Equal(MenuGame.ID_OPTIONS, Menu.m_id);
            ClickRow(11);
            NewGameFromTheFirstChapter();

            OpenMenuInGame();
            ClickRow(3);
            Assert.Equal(MenuGame.ID_SAVEGAME, Menu.m_id);
            ClickRow(4);
            Assert.Equal(Localization.term06.paoText(), Menu.paoListMenuItems[0]);
            ClickRow(0);
            Assert.False(Menu.paoIsValid());
            OpenMenuInGame();
            ClickRow(7);
            Assert.True(Application.isQuitting);
        }

        [Fact]
        public void OptionRowsChangeAndSurviveARestart()
        {
            ClickRow(4);
            string back = Menu.paoListMenuItems[11];
            for (int row = 0; row <= 10; row++)
            {
                string before = Menu.optionsValuesText[row];
                ClickRow(row);
                Assert.NotEqual(before, Menu.optionsValuesText[row]);
            }
            // The text language changed every label at once.
            Assert.NotEqual(back, Menu.paoListMenuItems[11]);
            Assert.Equal(Localization.term27.paoText(), Menu.optionsValuesText[3]);
            string[] shown = Menu.optionsValuesText.ToArray();
            string[] labels = Menu.paoListMenuItems.ToArray();

            Start();
            ClickRow(4);
            Assert.Equal(shown, Menu.optionsValuesText.ToArray());
            Assert.Equal(labels, Menu.paoListMenuItems.ToArray());
        }

        [Fact]
        public void SecondChapterOpensWhenItsBoxIsDone()
        {
            ClickRow(1);
            Assert.Equal(MenuGame.ID_NEWGAME, Menu.m_id);
            Assert.Equal(0, Game.m_optionNewgame);
            ClickPicture(2);
            Assert.Equal(MenuGame.ID_NEWGAME, Menu.m_id);
            ClickPicture(1);
            Frames(5);
            Click(1500, 850);
            Frames(300);
            Assert.Equal("owlTalk", Game._207.dialog.pao_identifier);
            Click(60, 1000);
            Frames(300);
            Click(60, 1000);
            Frames(100);
            string chapter = Path.Combine(m_saves, "chapter1.sav");
            Assert.Equal(1, Game.m_optionNewgame);
            Assert.True(File.Exists(chapter));
            // Later option writes keep the chapter's start.
            byte[] start = File.ReadAllBytes(chapter);
            Game.pao_writeOutOptions();
            Assert.Equal(start, File.ReadAllBytes(chapter));

            Start();
            ClickRow(1);
            ClickPicture(2);
            Assert.False(Menu.paoIsValid());
            Assert.Equal("room", Game.paoOpenFile55().pao_identifier);
            Assert.True(Game.cinematicPlayer.paoIsValid());
        }

        [Fact]
        public void SavedGameComesBackAfterANewGame()
        {
            NewGameFromTheFirstChapter();
            Click(900, 930);
            Frames(150);
            Click(500, 960);
            Frames(120);
            SceneObj hero = Game.getActivePlayer()._395;
            int x = hero._542, y = hero._543;
            Assert.Equal("key", Game.getActivePlayer().paoListPlayerSprites[0].pao_identifier);
            OpenMenuInGame();
            ClickRow(3);
            ClickRow(1);
            Assert.True(G.paoOpenFile06(2));

            OpenMenuInGame();
            NewGameFromTheFirstChapter();
            Assert.Empty(Game.getActivePlayer().paoListPlayerSprites);
            OpenMenuInGame();
            ClickRow(2);
            ClickRow(1);
            Assert.False(Menu.paoIsValid());
            hero = Game.getActivePlayer()._395;
            Assert.Equal("room", Game.paoOpenFile55().pao_identifier);
            Assert.Equal("key", Game.getActivePlayer().paoListPlayerSprites[0].pao_identifier);
            Assert.Equal(x / 1000, hero._542 / 1000);
            Assert.Equal(y / 1000, hero._543 / 1000);
        }

        [Fact]
        public void OptionValuesWrapAround()
        {
            Game.menuSoundsVolume = 10;
            Game.menuAmbientNoiseVolume = 9;
            Game._212 = SUBTITLE.MANUAL;
            Game._216 = 9;
            Game._217 = 5;
            Game._219 = 2;
            ClickRow(4);
            ClickRow(0);
            ClickRow(0);
            Assert.Equal(Game._182[0], Menu.optionsValuesText[0]);
            ClickRow(3);
            Assert.Equal(Localization.term27.paoText(), Menu.optionsValuesText[3]);
            Assert.Equal(10, Game.menuAmbientNoiseVolume);
            ClickRow(3);
            Assert.Equal("1", Menu.optionsValuesText[3]);
            Assert.Equal(0, Game.menuAmbientNoiseVolume);
            ClickRow(2);
            Assert.Equal(SUBTITLE.NONE, Game._212);
            ClickRow(6);
            ClickRow(7);
            ClickRow(9);
            Assert.Equal(new[] { "1", "1", Game.paoScreenResolutionArray[0] }, new[] { Menu.optionsValuesText[6], Menu.optionsValuesText[7], Menu.optionsValuesText[9] });
        }

        [Fact]
        public void SlotFilesThatAreCutShortAreRefused()
        {
            NewGameFromTheFirstChapter();
            Game.pao_save(1);
            string path = G.paoSaveFilePath(1);
            byte[] whole = File.ReadAllBytes(path);
            Assert.True(G.paoOpenFile06(1));
            foreach (int cut in new[] { 1, 5, 20, whole.Length - 1 })
            {
                File.WriteAllBytes(path, whole[..cut]);
                Assert.False(G.paoOpenFile06(1));
            }
            File.WriteAllBytes(path, whole[..(whole.Length / 2)]);
            OpenMenuInGame();
            ClickRow(2);
            Assert.False(File.Exists(path));
            ClickRow(0);
            Assert.Equal(MenuGame.ID_LOADGAME, Menu.m_id);
        }
    }
}
