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

    // Unity's part: the game objects, Awake, and one frame at a time.
    public class TestHost : IDisposable
    {
        GameObject m_camera = new GameObject("Main Camera");
        GameObject m_init = new GameObject("Init");
        GameObject m_audio = new GameObject("Audio");
        public CameraBehavior camera;

        public TestHost()
        {
            G.paoGameReference = null;
            G.m_isGameLoaded = false;
            G.m_pao_spriteForMissingObbError = null;
            Application.isQuitting = false;
            // Localization reads its menu terms once per process.
            typeof(Localization).GetField("m_loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            m_camera.AddComponent<Camera>();
            camera = m_camera.AddComponent<CameraBehavior>();
            m_init.AddComponent<InitBehavior>().SendMessage("Awake");
        }

        public void Frame()
        {
            Time.Advance(1f / 30f);
            camera.SendMessage("Update");
            camera.SendMessage("OnPostRender");
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(m_camera);
            UnityEngine.Object.DestroyImmediate(m_init);
            UnityEngine.Object.DestroyImmediate(m_audio);
            G.m_pao_spriteForMissingObbError = null;
            Application.dataPath = null;
        }
    }

    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void StartReachesTheMainMenu()
        {
            Application.dataPath = null;
            string saves = Directory.CreateTempSubdirectory().FullName;
            Application.persistentDataPath = saves;
            using (TestHost host = new TestHost())
            {
                Assert.True(G.m_isGameLoaded);
                MenuGame menu = G.paoGameReference._206;
                float[] splash = G.paoGameReference.paoSplashScreenRelatedFloats;
                int frames = (int)((splash[0] + splash[1] + 10f) * 30f);
                for (int i = 0; i < frames && menu.m_id != MenuGame.ID_MAIN; i++)
                {
                    host.Frame();
                }
                Assert.Equal(MenuGame.ID_MAIN, menu.m_id);
                Assert.True(menu.paoListMenuItems.Count >= 7);
                Assert.Equal(string.Empty, menu.paoListMenuItems[0]);
                Assert.Equal(Localization.term01.paoText(), menu.paoListMenuItems[1]);
                Assert.Null(G.m_pao_spriteForMissingObbError);
            }
            Application.persistentDataPath = null;
            Directory.Delete(saves, true);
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
                Assert.NotNull(G.m_pao_spriteForMissingObbError);
            }
            Directory.Delete(folder, true);
        }
    }
}
