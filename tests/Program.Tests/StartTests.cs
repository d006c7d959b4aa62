/*
 * The start-up path, driven as the example host drives it: Awake on InitBehavior, then frames of
 * Update and OnPostRender on CameraBehavior. Tests that touch the game's static state share the
 * "Game" collection, which never runs in parallel.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    // Unity's part: the game objects, Awake, one frame at a time, and the example's input on them,
    // with the save folder in a temp directory. Test classes derive from it to drive the game.
    public class TestHost : IDisposable
    {
        public string saves = Directory.CreateTempSubdirectory().FullName;
        GameObject m_camera;
        GameObject m_init;
        GameObject m_audio;
        public CameraBehavior camera;
        public Game m_game;

        public TestHost()
        {
            Application.persistentDataPath = saves;
            Awake();
        }

        void Awake()
        {
            G.gameReference = null;
            G.m_isGameLoaded = false;
            G.m_spriteForMissingObbError = null;
            Application.isQuitting = false;
            // Localization reads its menu terms once per process.
            typeof(Localization).GetField("m_loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            m_camera = new GameObject("Main Camera");
            m_init = new GameObject("Init");
            m_audio = new GameObject("Audio");
            camera = m_camera.AddComponent<CameraBehavior>();
            m_init.AddComponent<InitBehavior>().SendMessage("Awake");
            m_game = G.gameReference;
        }

        void DestroyObjects()
        {
            UnityEngine.Object.DestroyImmediate(m_camera);
            UnityEngine.Object.DestroyImmediate(m_init);
            UnityEngine.Object.DestroyImmediate(m_audio);
        }

        // The example quit and started again; the save folder stays.
        public void Restart()
        {
            DestroyObjects();
            Awake();
        }

        public void Frame()
        {
            Time.Advance(1f / 30f);
            camera.SendMessage("Update");
            camera.SendMessage("OnPostRender");
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        // Frames until done() holds, up to most of them; then asserts that it holds.
        public void Until(Func<bool> done, int most = 1200)
        {
            for (int i = 0; i < most && !done(); i++)
            {
                Frame();
            }
            Assert.True(done());
        }

        // Pixels from the top-left, the button down for one frame and up the next, then frames for
        // the game to act (past the 0.1 s between presses).
        public void Click(float x, float y, int button = 0)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
            Input.SetMouseButton(button, true);
            Frame();
            Input.SetMouseButton(button, false);
            Frames(10);
        }

        // Frames until the main menu opens and takes clicks.
        public void MainMenu()
        {
            Until(() => m_game.menuGame.m_id == MenuGame.ID_MAIN);
            Frames(10);
        }

        // Start game on the main menu, then the first chapter's picture: the scenario puts the hero
        // in the room.
        public void NewGame()
        {
            MainMenu();
            Click(960, 420);
            Click(560, 540);
            Frames(30);
        }

        // A script of these lines, each a command and its words.
        public static Script Sc(params string[] lines)
        {
            Script script = new Script();
            foreach (string line in lines)
            {
                string[] words = line.Split(' ');
                script.m_instructions.Add(new Instruction { command = words[0], words = words[1..] });
            }
            return script;
        }

        // Clicks the shown dialog choice with this text once the dialog takes input again.
        public void Choose(string text)
        {
            MenuDialog dialog = m_game.menuDialog;
            Until(() => dialog.showingChoices && m_game.elapsedTime - dialog.lastChangeTime > 0.5f);
            ChoiceRectangle row = dialog.choices.Find(c => c.text == text);
            Click(row.rectangle.x + 10, row.rectangle.y + 10);
        }

        public void Dispose()
        {
            DestroyObjects();
            G.m_spriteForMissingObbError = null;
            Application.dataPath = null;
            Application.persistentDataPath = null;
            Directory.Delete(saves, true);
            // The options may have changed the screen.
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.fullScreen = false;
        }
    }

    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainMenu()
        {
            using (TestHost host = new TestHost())
            {
                Assert.True(G.m_isGameLoaded);
                MenuGame menu = G.gameReference.menuGame;
                float[] splash = G.gameReference.splashDurations;
                int frames = (int)((splash[0] + splash[1] + 10f) * 30f);
                host.Until(() => menu.m_id == MenuGame.ID_MAIN, frames);
                Assert.Equal(new[] { "", "Start game", "Load", "", "Options", "Help", "Credits", "Quit" }, menu.menuItemsText);
                Assert.Null(G.m_spriteForMissingObbError);
            }
        }

        [Fact]
        public void MissingPackShowsTheError()
        {
            Application.dataPath = null;
            string resources = Path.Combine(Application.dataPath, "Resources");
            string folder = Directory.CreateTempSubdirectory().FullName;
            foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(folder, "Resources", Path.GetRelativePath(resources, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Application.dataPath = folder;
            using (TestHost host = new TestHost())
            {
                host.Frame();
                Assert.False(G.m_isGameLoaded);
                Assert.NotNull(G.m_spriteForMissingObbError);
            }
            Directory.Delete(folder, true);
        }
    }
}
