/*
 * The scenario and its cinematic on the sample game (START 1 -> STEP 2 -> PUZZLE 3 -> CINEMATIC 4
 * -> END 5), driven with frames and clicks as the example host drives it, then the box rules.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// This class shares the Game collection with MenuTests, so the two never run at the same time.
    /// </summary>
    [Collection("Game")]
    public class ScenarioTests : TestHost
    {
        /// <summary>
        /// Only the main menu is shown here, with no new game, so the scenario has not started;
        /// PuzzleSuccessIsRefusedBeforeItsBoxStarts depends on that.
        /// </summary>
        public ScenarioTests()
        {
            MainMenu();
        }

        Box Find(int id)
        {
            return m_game.scenario.FindBox(id);
        }

        [Fact]
        public void NewGameRunsTheScenarioToTheCredits()
        {
            // The second chapter starts at the cinematic box.
            m_game.chapterBoxIds[1] = 4;
            // NewGame runs boxes 1 and 2 to the end and leaves puzzle box 3 waiting.
            NewGame();
            Assert.True(Find(1).m_finished && Find(2).m_finished);
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
            Assert.NotNull(m_game.getActivePlayer().m_sceneObj);
            Assert.True(Find(3).m_started);
            Assert.False(Find(3).m_done);

            Click(1500, 850);
            Choose("Have you seen anything?");
            Choose("Thank you. Goodbye.");
            Until(() => m_game.cinematicPlayer.IsActive());
            Assert.True(Find(3).m_succeeded);
            // The unlock waits for box 4, which was set as the second chapter's start: it is still
            // 0 while the cinematic plays and 1 by the credits.
            Assert.Equal(0, m_game.m_lastUnlockedChapter);

            Until(() => m_game.menuGame.m_id == MenuGame.ID_CREDITS);
            Assert.True(Find(4).m_finished && Find(5).m_finished);
            Assert.Equal(1, m_game.m_lastUnlockedChapter);
            Assert.True(m_game.isGameOver);
            Assert.Null(m_game.GetCurrentScene());
            Assert.False(m_game.isInventoryItemBarVisible);

            Frames(10);
            // Leaving the credits shows the main menu with an empty first row, because an ended
            // game has nothing to resume.
            Click(960, 540);
            Assert.Equal(MenuGame.ID_MAIN, m_game.menuGame.m_id);
            Assert.Equal(string.Empty, m_game.menuGame.menuItemsText[0]);
            // Nor does the load screen offer a return to the ended game.
            Frames(10);
            Click(960, 480);
            Assert.Equal(MenuGame.ID_LOADGAME, m_game.menuGame.m_id);
            Assert.Equal(5, m_game.menuGame.menuItemsText.Count);
        }

        [Fact]
        public void CinematicFollowsItsSoundShowsSubtitlesAndIsSkippedByAClick()
        {
            NewGame();
            // Running the success instruction directly stands in for the owl talk.
            new Instruction { command = "success", words = new[] { "3" } }.Run();
            CinematicPlayer player = m_game.cinematicPlayer;
            Until(() => player.IsActive());
            Assert.Equal("ending", player.m_cinematic.m_identifier);
            // The cinematic waits for its sound before it starts to play, and it holds at frame 0
            // until then.
            Assert.True(player.m_waitingForSound);
            Assert.Equal(0, player.m_frame);

            Until(() => player.m_isPlaying);
            Frames(40);
            Assert.True(player.m_sound.isAudioSourcePlaying());
            Assert.Equal(player.m_sound.audioSource.time, player.m_time, 3);
            // The frame is the time times fps, cut toward zero; 0.7 s at 24 fps gives 16.8, so
            // frame 16.
            Assert.Equal((int)(player.m_time * player.m_fps), player.m_frame);
            Assert.Equal(1, player.m_lastSubtitle);

            // The click skips the cinematic: its sound stops, box 4 finishes and the credits open
            // at once.
            Click(960, 540);
            Assert.False(player.IsActive());
            Assert.False(player.m_sound.isAudioSourcePlaying());
            Assert.True(Find(4).m_finished);
            Assert.Equal(MenuGame.ID_CREDITS, m_game.menuGame.m_id);
        }

        [Fact]
        public void CinematicRulesNoSkipAndNoSubtitles()
        {
            NewGame();
            // Both rules are set before the success so that the cinematic starts under them.
            m_game.subtitleMode = SUBTITLE.NONE;
            m_game.FindCinematic("ending").m_canSkip = false;
            m_game.scenario.Succeed(3);
            CinematicPlayer player = m_game.cinematicPlayer;
            Until(() => player.m_isPlaying);
            Frames(40);
            Click(960, 540);
            Assert.True(player.IsActive());
            // With subtitles off, no subtitle has been shown even though the sound played for 40
            // frames.
            Assert.Equal(0, player.m_lastSubtitle);
            // Unskipped, the cinematic ends by itself and box 4 is then done.
            Until(() => !player.IsActive());
            Assert.True(Find(4).m_done);
        }

        [Fact]
        public void PuzzleSuccessIsRefusedBeforeItsBoxStarts()
        {
            // With no game started, the success of box 3 is refused and so is that of box 1, and
            // nothing unlocks.
            Assert.False(m_game.scenario.Succeed(3));
            Assert.False(m_game.scenario.Succeed(1));
            Assert.False(Find(3).m_done);
            Assert.Equal(0, m_game.m_lastUnlockedChapter);

            NewGame();
            Assert.True(m_game.scenario.Succeed(3));
            // A second success is also accepted, but only one sound effect plays.
            Assert.True(m_game.scenario.Succeed(3));
            Assert.Single(m_game.playingSfx);
        }

        // Saved while the puzzle waits, read back after the game went on: the puzzle waits again.
        [Fact]
        public void ScenarioIsSavedAndLoaded()
        {
            NewGame();
            string path = Path.Combine(Application.persistentDataPath, "scenario.sav");
            using (FileStream stream = File.Create(path))
            {
                m_game.scenario.Save(stream);
            }
            // Saving happened before this line, so what was saved still has the puzzle waiting
            // even though box 4 starts here.
            m_game.scenario.Succeed(3);
            m_game.scenario.Update();
            Assert.True(Find(4).m_started);

            Asset asset = G.LoadAsset(path, true);
            m_game.scenario.Load(asset);
            asset.Close();
            Assert.True(Find(2).m_finished && Find(3).m_started);
            Assert.False(Find(3).m_done || Find(4).m_started);
            // The stack holds box 3 alone, which is why its success is accepted again.
            Assert.Equal(new[] { Find(3) }, m_game.scenario.m_stack);
            Assert.True(m_game.scenario.Succeed(3));
        }

        // START 1 -> DESTINY 2 (done at start) -> STEP 3 or END 4: the chosen child runs, or the
        // first when the choice names no box; the last END opens the credits.
        [Fact]
        public void DestinyGoesToItsChosenChildAndTheLastEndEndsTheGame()
        {
            // Choice 99 names none of boxes 1 to 4, so the first child, the step, runs; choice 4
            // names the end.
            foreach (int choice in new[] { 99, 4 })
            {
                Box start = NewBox(Box.TYPE.START, 1), destiny = NewBox(Box.TYPE.DESTINY, 2), step = NewBox(Box.TYPE.STEP, 3), end = NewBox(Box.TYPE.END, 4);
                Link(start, destiny);
                Link(destiny, step, end);
                destiny.m_doneAtStart = true;
                destiny.m_idDestinyChoice = choice;
                // Each pass builds a new scenario, and one Update after Reset runs it to its end
                // because the destiny box is done at start.
                m_game.scenario = new Scenario();
                m_game.scenario.m_boxes = new[] { start, destiny, step, end };
                m_game.scenario.Reset();
                m_game.scenario.Update();

                Assert.Equal(choice == 4, end.m_finished);
                Assert.Equal(choice != 4, step.m_finished);
                Assert.Equal(choice == 4, m_game.isGameOver);
                Assert.Equal(choice == 4 ? MenuGame.ID_CREDITS : MenuGame.ID_MAIN, m_game.menuGame.m_id);
            }
        }

        static Box NewBox(Box.TYPE type, int id)
        {
            // Every array and script is filled, so the scenario finds empty lists where the fields
            // would otherwise be null; m_path is the id as text.
            return new Box { m_type = type, m_id = id, m_path = id.ToString(), m_scriptStart = new Script(), m_scriptEnd = new Script(), m_parents = new Box[0], m_children = new Box[0], m_defaultChildren = new Box[0] };
        }

        static void Link(Box parent, params Box[] children)
        {
            // Children and default children share one array.
            parent.m_children = parent.m_defaultChildren = children;
            foreach (Box child in children)
            {
                // Each child gets exactly this parent, and any earlier parent is replaced.
                child.m_parents = new[] { parent };
            }
        }
    }
}
