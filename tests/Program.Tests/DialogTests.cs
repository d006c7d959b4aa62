/*
 * Dialogs and speech on the sample game's owlTalk, driven as the example host drives it: frames
 * and clicks. The owl greets in two pages with its voice, then offers choices; the rules cases
 * change the dialog's flags in memory before talking.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Game")]
    public class DialogTests : TestHost
    {
        static MenuDialog Menu { get { return G.gameReference.menuDialog; } }
        static SceneObj Owl { get { return G.gameReference.FindSceneObject(string.Empty, "owl"); } }

        // A sentence of owlTalk by id.
        static Sentence Line(int id)
        {
            return G.gameReference.dialogArray[0].FindSentence(id);
        }

        // Main menu, chapter 1, then a click on the owl: the hero walks up and the dialog opens.
        void StartAndTalk()
        {
            NewGame();
            Talk();
        }

        void Talk()
        {
            Click(1500, 850);
            Until(() => Menu.IsActive() && Owl.IsTalking());
        }

        static List<string> Page(SceneObj speaker)
        {
            return speaker.m_spokenLines.GetRange(speaker.m_firstSpokenLine, speaker.numLinesOfSpokenText);
        }

        static List<string> Choices()
        {
            List<string> texts = new List<string>();
            for (int i = 0; Menu.showingChoices && i < Menu.choices.Count; i++)
            {
                texts.Add(Menu.choices[i].text);
            }
            return texts;
        }

        // Clicks through the speech (each click once the 0.5 s input delay has passed) up to the
        // choices or the dialog's end.
        void SkipToChoices()
        {
            for (int i = 0; i < 20 && Menu.IsActive() && !Menu.showingChoices; i++)
            {
                Frames(16);
                Click(960, 300);
            }
            Frames(16);
        }

        [Fact]
        public void TalkingToTheOwlRunsTheDialog()
        {
            StartAndTalk();
            Assert.Equal(new[] { "Hoo! Who is there?" }, Page(Owl));
            Until(() => m_game.voiceSoundtrack != null);
            Assert.Equal("owl_hello", m_game.voiceSoundtrack.name);

            // The second page has two lines; its box covers both.
            Until(() => Owl.m_firstSpokenLine > 0);
            Assert.Equal(2, Page(Owl).Count);
            FontType font = m_game.GetFont();
            Mesh box = (Mesh)typeof(FontType).GetField("backgroundOfText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(font);
            Mesh text = font.meshes[1 - font.numMesh];
            Assert.Equal(text.vertices[0].y, box.vertices[0].y, 3);

            // The last page outlasts its time while the voice plays, and ends with it.
            Until(() => Owl.m_textTimer > Owl.m_textDuration + 0.5f);
            Assert.True(Owl.IsTalking());
            Assert.NotNull(m_game.voiceSoundtrack);
            Until(() => Menu.showingChoices);
            Assert.Null(m_game.voiceSoundtrack);
            Assert.Equal(new[] { "Hello, owl.", "Have you seen anything?", "Bye." }, Choices());

            // Sent off while he speaks, without a walk animation: he glides in his stop animation.
            SceneObj hero = m_game.getActivePlayer().m_sceneObj;
            hero.m_walkAnimName = "GLIDE";
            Choose("Have you seen anything?");
            Assert.Equal(new[] { "Have you seen anything?" }, Page(hero));
            Sc("walk hero 300 950").Run();
            Until(() => Owl.IsTalking());
            Assert.Equal("STOP", hero.m_anim.name);
            Assert.Equal(new[] { "A lamp blinks in the garden." }, Page(Owl));
            Until(() => Menu.showingChoices);
            Assert.Equal(new[] { "Hello, owl.", "Thank you. Goodbye.", "Bye." }, Choices());

            Assert.False(m_game.IsBoxDone(3));
            Choose("Thank you. Goodbye.");
            Until(() => !Menu.IsActive());
            Assert.True(m_game.IsBoxDone(3));
            Assert.False(Menu.showingChoices);
        }

        [Fact]
        public void WithoutSubtitlesLinesAreNotDrawnButTimeOut()
        {
            StartAndTalk();
            int before = Graphics.drawMeshNowCount;
            Frame();
            int drawnWithText = Graphics.drawMeshNowCount - before;
            m_game.subtitleMode = SUBTITLE.NONE;
            before = Graphics.drawMeshNowCount;
            Frame();
            Assert.Equal(drawnWithText - 2, Graphics.drawMeshNowCount - before);

            Choose("Have you seen anything?");
            SceneObj hero = m_game.getActivePlayer().m_sceneObj;
            Assert.True(hero.IsTalking());
            Frames(16);
            Assert.False(hero.IsTalking());
            Until(() => Owl.IsTalking(), 5);
            Frames(16);
            Assert.False(Owl.IsTalking());
        }

        [Fact]
        public void DialogRules()
        {
            // The owl talks with the neutral profile and one frame in each third of its talk.
            Anim talk = m_game.FindObject("owl").FindAnim("TALK");
            talk.profile = PROFILE.NEUTRAL;
            talk.directions[AnimDir.FRONT].m_frames = talk.directions[AnimDir.FRONT].m_frames[..3];
            // The greeting plays the owl's once-only HOOT: its pages then move on by themselves.
            Line(8).m_animName = "HOOT";
            StartAndTalk();
            Until(() => Menu.showingChoices);
            Line(8).m_animName = string.Empty;

            // An exhausted branch is hidden; a never-hidden one stays; leaving closes the band.
            Choose("Hello, owl.");
            SkipToChoices();
            string[] left = { "Have you seen anything?", Line(10).m_text.GetText(), "Bye." };
            Assert.Equal(left, Choices());
            Choose("Bye.");
            Until(() => !Menu.IsActive());
            // Talked to again from the owl's approach cell, where the hero already stands.
            Talk();
            SkipToChoices();
            Assert.Equal(left, Choices());
            Click(960, 300, 1);
            Assert.False(Menu.IsActive());

            // A required choice: neither a right click nor the bar cell leaves. The talk has two
            // frames now, too few for thirds.
            talk.directions[AnimDir.FRONT].m_frames = talk.directions[AnimDir.FRONT].m_frames[..2];
            m_game.dialogArray[0].Reset();
            Line(2).m_choiceRequired = true;
            Talk();
            SkipToChoices();
            Rectangle bar = m_game.inventoryCells[m_game.inventoryCells.Length - 1];
            Click(960, 300, 1);
            Click(bar.x + 5, bar.y + 5);
            Assert.True(Menu.showingChoices);
            Line(2).m_choiceRequired = false;
            Choose("Hello, owl.");
            SkipToChoices();
            Click(bar.x + 5, bar.y + 5);
            Assert.False(Menu.IsActive());

            // Goto root: after the owl's answer the greeting starts again.
            m_game.dialogArray[0].Reset();
            Line(5).m_goToId = -1;
            Talk();
            Choose("Have you seen anything?");
            Until(() => Owl.IsTalking() && Page(Owl)[0] == "A lamp blinks in the garden.");
            Frames(16);
            Click(960, 300);
            Assert.Equal(new[] { "Hoo! Who is there?" }, Page(Owl));
            Line(5).m_goToId = 0;
            SkipToChoices();
            Click(960, 300, 1);

            // A sentence two others list shows once both are said, and solves its box on show.
            m_game.dialogArray[0].Reset();
            Line(2).m_idsToShow = new[] { 6 };
            Line(6).m_onShow = 3;
            Talk();
            Choose("Have you seen anything?");
            SkipToChoices();
            Assert.Equal(new[] { "Hello, owl.", "Bye." }, Choices());
            Assert.False(m_game.IsBoxDone(3));
            Choose("Hello, owl.");
            Until(() => Line(6).m_visible);
            Assert.True(m_game.IsBoxDone(3));
        }

        [Fact]
        public void RandomVariantsAndScrollingChoice()
        {
            StartAndTalk();

            // A random line says one of its stored variants, and not always the same one.
            HashSet<string> said = new HashSet<string>();
            for (int i = 0; i < 8; i++)
            {
                Owl.StopTalking();
                Owl.Say(Line(3), 0);
                Assert.Contains(Page(Owl)[0], Line(3).m_text.GetLines());
                said.Add(Page(Owl)[0]);
            }
            Assert.True(said.Count > 1);

            // A hovered choice wider than the band scrolls up to its end; a short one doesn't.
            Choose("Hello, owl.");
            SkipToChoices();
            ChoiceRectangle wide = Menu.choices[1];
            Input.mousePosition = new Vector3(960, Screen.height - wide.rectangle.y - 10, 0f);
            Frames(10);
            float offset = Menu.scrollOffset;
            Assert.Equal(1, Menu.scrollingChoice);
            Frames(10);
            Assert.True(Menu.scrollOffset > offset && offset > 0);
            Frames(600);
            Assert.Equal(wide.textSize.x - (m_game.screenArea.width - 20), Menu.scrollOffset);
            Input.mousePosition = new Vector3(30, Screen.height - Menu.choices[0].rectangle.y - 10, 0f);
            Frames(10);
            Assert.Equal(-1, Menu.scrollingChoice);
            Assert.Equal(0f, Menu.scrollOffset);
        }
    }
}
