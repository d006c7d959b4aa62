/*
 * Scripts and what they start, on the sample game, driven as the example host drives it: a new
 * game from the main menu puts the hero in the room, then clicks and frames. The job tests follow
 * the sample content (the chest's lock, the lamp goal, the firefly and the cat in the garden, the
 * window label); the rule tests then run scripts of their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Program.Tests
{
    [Collection("Game")]
    public class ScriptTests : TestHost
    {
        public ScriptTests()
        {
            NewGame();
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
        }

        SceneObj Obj(string id)
        {
            return m_game.GetCurrentScene().FindSceneObj(id);
        }

        // Through the door of the room: the ENTER script of the garden runs on arrival.
        void WalkToGarden()
        {
            Click(1830, 700);
            Until(() => m_game.GetCurrentScene().identifier == "garden", 300);
        }

        [Fact]
        public void ClickOnTheLockRunsItsScript()
        {
            Click(1200, 796);
            Until(() => Obj("owl").m_anim.name == "HOOT", 200);
            Assert.Equal("locked", m_game.FindVariable("chest").value);
            Assert.Null(m_game.menuDialog.dialog);
            Until(() => m_game.menuDialog.dialog != null, 30);
            Assert.Equal("owlTalk", m_game.menuDialog.dialog.m_identifier);
            Assert.Equal(5, m_game.menuDialog.currentSentence.m_id);
            Assert.Equal("A lamp blinks in the garden.", Obj("owl").m_spokenLines[0]);
        }

        [Fact]
        public void LampGoalMovesOnItsAnimationAndItsDelay()
        {
            WalkToGarden();
            Goal lamp = m_game.GetCurrentScene().FindGoal("lamp");
            Assert.Equal("off", lamp.GetStateName());
            Assert.Equal("SWITCH", Obj("lamp").m_anim.name);
            Assert.Equal(0, Obj("firefly").m_visibility);
            // The switch animation ends after 2 s and moves the goal on; the thunder at 3 s sets it
            // on again, and its delay of 2 s then sets it off.
            List<string> states = new List<string>();
            List<int> frames = new List<int>();
            bool thunder = false;
            for (int i = 1; i <= 180; i++)
            {
                Frame();
                if (states.Count == 0 || states[states.Count - 1] != lamp.GetStateName())
                {
                    states.Add(lamp.GetStateName());
                    frames.Add(i);
                }
                thunder |= m_game.playingSfx.Exists(s => s.name == "door" && s.audioSource.isPlaying);
            }
            Assert.Equal(new[] { "off", "on", "off" }, states);
            Assert.InRange(frames[1], 55, 65);
            Assert.InRange(frames[2], 145, 155);
            Assert.True(thunder);
            Assert.Equal(1, Obj("firefly").m_visibility);
        }

        [Fact]
        public void FireflyGoesRoundAndCatFollows()
        {
            WalkToGarden();
            SceneObj firefly = Obj("firefly");
            firefly.currentObject.hasTrail = true;
            Scene garden = m_game.GetCurrentScene();
            bool atTree = false, atEnd = false, backAtStart = false;
            float maskAlpha = 1f;
            for (int i = 0; i < 300; i++)
            {
                Frame();
                int x = firefly.GetX(), y = firefly.GetY();
                atTree |= x == 900 && y == 300;
                atEnd |= x > 1150;
                backAtStart |= atEnd && x < 650;
                if (atTree && garden.m_maskLayers[0].IsVisible())
                {
                    maskAlpha = Math.Min(maskAlpha, garden.m_maskLayers[0].sprites[0].spriteMaterial.color.a);
                }
            }
            Assert.True(atTree && atEnd && backAtStart);
            // Its trail keeps only its last 8 frames and their places.
            Assert.Equal(new[] { 8, 8 }, new[] { firefly.m_trailFrames.Count, firefly.m_trailRects.Count });
            Assert.True(maskAlpha < 0.5f);
            Assert.False(garden.m_maskLayers[0].IsVisible());

            SceneObj hero = m_game.getActivePlayer().m_sceneObj;
            SceneObj cat = Obj("cat");
            Click(1000, 950);
            Frames(150);
            Assert.Equal(0, hero.m_walkState);
            Assert.Equal(0, cat.m_walkState);
            Assert.True(cat.GetX() > 800 && cat.GetX() < hero.GetX());
            Assert.InRange(hero.GetCellX() - cat.GetCellX(), 2, 4);
        }

        [Fact]
        public void LabelCaptionShowsTheVariableItsScriptSets()
        {
            SceneLabel window = m_game.GetCurrentScene().labelArray[0];
            Assert.Equal("Window: clear", window.caption.GetText());
            Assert.Equal("Hero's cat", m_game.FindObject("cat").caption.GetText());
            Click(350, 350);
            Frames(40);
            Assert.Equal("Window: rain", window.caption.GetText());

            // Placeholders side by side are each replaced.
            window.caption.texts[m_game.textLanguage] = "{weather}{weather}";
            Assert.Equal("rainrain", window.caption.GetText());
            window.caption.texts[m_game.textLanguage] = "[hero][hero]";
            Assert.Equal("HeroHero", window.caption.GetText());
        }

        [Fact]
        public void ScriptResultIsItsReturnAndUnknownCommandsAreReported()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            int result = Sc("jump hero", "setVariable a 1", "return 2", "setVariable a 3").Run();
            Console.SetOut(console);
            Assert.Equal(2, result);
            Assert.Equal("1", m_game.FindVariable("a").value);
            Assert.Contains("jump", output.ToString());
            Assert.Equal(0, Sc("setVariable b 1").Run());
        }

        [Fact]
        public void GoalGuardsItsLeaveScriptAndIgnoresADelayFromAnotherState()
        {
            Sc("goToScene garden").Run();
            Frame();
            Scene garden = m_game.GetCurrentScene();
            Goal lamp = garden.FindGoal("lamp");
            garden.m_delays.Clear();
            // Leaving "off" tries to move the goal on again: the guard ignores it.
            lamp.goalStateArray[0].leaveScript = Sc("nextGoal lamp");
            Sc("setGoal lamp 1").Run();
            Assert.Equal("on", lamp.GetStateName());
            Assert.Equal("ON", Obj("lamp").m_anim.name);

            // Set from "off", this delay finds the goal "on" and is dropped; the one "on" set
            // still moves it off at 2 s.
            Sc("delayGoal lamp 0.5 0 -1").Run();
            Frames(45);
            Assert.Equal("on", lamp.GetStateName());
            Frames(20);
            Assert.Equal("off", lamp.GetStateName());
        }
    }
}
