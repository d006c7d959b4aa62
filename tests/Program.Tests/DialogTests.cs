/*
 * Dialogs and speech on the sample game's owlTalk, driven as the example host drives it: frames
 * and clicks. The owl greets in two pages with its voice, then offers choices; the rules cases
 * change the dialog's flags in memory before talking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Game")]
    public class DialogTests : IDisposable
    {
        string m_saves = Directory.CreateTempSubdirectory().FullName;

        public DialogTests()
        {
            Application.dataPath = null;
            Application.persistentDataPath = m_saves;
        }

        public void Dispose()
        {
            Application.persistentDataPath = null;
            Directory.Delete(m_saves, true);
        }

        static Game Game { get { return G.paoGameReference; } }
        static MenuDialog Menu { get { return G.paoGameReference._207; } }
        static SceneObj Owl { get { return G.paoGameReference.paoOpenFile62(string.Empty, "owl"); } }

        // A sentence of owlTalk by id.
        static Sentence Line(int id)
        {
            return G.paoGameReference.paoDialogArray[0].FindSentence(id);
        }

        static void Frames(TestHost host, int count)
        {
            for (int i = 0; i < count; i++)
            {
                host.Frame();
            }
        }

        static void Click(TestHost host, int x, int y, int button = 0)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
            Input.SetMouseButton(button, true);
            host.Frame();
            Input.SetMouseButton(button, false);
            Frames(host, 9);
        }

        // Runs frames until the test holds; false after count frames.
        static bool Until(TestHost host, Func<bool> test, int count = 600)
        {
            for (int i = 0; i < count && !test(); i++)
            {
                host.Frame();
            }
            return test();
        }

        // Main menu, chapter 1, then a click on the owl: the hero walks up and the dialog opens.
        static void StartAndTalk(TestHost host)
        {
            Frames(host, 90);
            Click(host, 960, 420);
            Click(host, 560, 540);
            Frames(host, 30);
            Talk(host);
        }

        static void Talk(TestHost host)
        {
            Click(host, 1500, 850);
            Assert.True(Until(host, () => Menu.paoIsValid() && Owl.__293()));
        }

        static List<string> Page(SceneObj speaker)
        {
            return speaker._519.GetRange(speaker._517, speaker.numLinesOfSpokenText);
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
        static void SkipToChoices(TestHost host)
        {
            for (int i = 0; i < 20 && Menu.paoIsValid() && !Menu.showingChoices; i++)
            {
                Frames(host, 16);
                Click(host, 960, 300);
            }
            Frames(host, 16);
        }

        static void Pick(TestHost host, string text)
        {
            SkipToChoices(host);
            ChoiceRectangle choice = Menu.choices.Find(c => c.text == text);
            Click(host, choice.rectangle.x + 5, choice.rectangle.y + 5);
        }

        [Fact]
        public void TalkingToTheOwlRunsTheDialog()
        {
            using (TestHost host = new TestHost())
            {
                StartAndTalk(host);
                Assert.Equal(new[] { "Hoo! Who is there?" }, Page(Owl));
                Assert.True(Until(host, () => Game._260 != null));
                Assert.Equal("owl_hello", Game._260.name);

                // The second page has two lines; its box covers both.
                Assert.True(Until(host, () => Owl._517 > 0));
                Assert.Equal(2, Page(Owl).Count);
                FontType font = Game.paoShowCaption();
                Mesh box = (Mesh)typeof(FontType).GetField("backgroundOfText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(font);
                Mesh text = font.meshes[1 - font.numMesh];
                Assert.Equal(text.vertices[0].y, box.vertices[0].y, 3);

                // The last page outlasts its time while the voice plays, and ends with it.
                Assert.True(Until(host, () => Owl._525 > Owl._526 + 0.5f));
                Assert.True(Owl.__293());
                Assert.NotNull(Game._260);
                Assert.True(Until(host, () => Menu.showingChoices));
                Assert.Null(Game._260);
                Assert.Equal(new[] { "Hello, owl.", "Have you seen anything?", "Bye." }, Choices());

                Pick(host, "Have you seen anything?");
                Assert.Equal(new[] { "Have you seen anything?" }, Page(Game.getActivePlayer()._395));
                Assert.True(Until(host, () => Owl.__293()));
                Assert.Equal(new[] { "A lamp blinks in the garden." }, Page(Owl));
                Assert.True(Until(host, () => Menu.showingChoices));
                Assert.Equal(new[] { "Hello, owl.", "Thank you. Goodbye.", "Bye." }, Choices());

                Assert.False(Game.paoOpenFile66(3));
                Pick(host, "Thank you. Goodbye.");
                Assert.True(Until(host, () => !Menu.paoIsValid()));
                Assert.True(Game.paoOpenFile66(3));
                Assert.False(Menu.showingChoices);
            }
        }

        [Fact]
        public void WithoutSubtitlesLinesAreNotDrawnButTimeOut()
        {
            using (TestHost host = new TestHost())
            {
                StartAndTalk(host);
                int before = Graphics.drawMeshNowCount;
                host.Frame();
                int drawnWithText = Graphics.drawMeshNowCount - before;
                Game._212 = SUBTITLE.NONE;
                before = Graphics.drawMeshNowCount;
                host.Frame();
                Assert.Equal(drawnWithText - 2, Graphics.drawMeshNowCount - before);

                Pick(host, "Have you seen anything?");
                SceneObj hero = Game.getActivePlayer()._395;
                Assert.True(hero.__293());
                Frames(host, 16);
                Assert.False(hero.__293());
                Assert.True(Until(host, () => Owl.__293(), 5));
                Frames(host, 16);
                Assert.False(Owl.__293());
            }
        }

        [Fact]
        public void DialogRules()
        {
            using (TestHost host = new TestHost())
            {
                StartAndTalk(host);

                // An exhausted branch is hidden; a never-hidden one stays; leaving closes the band.
                Pick(host, "Hello, owl.");
                SkipToChoices(host);
                Assert.Equal(new[] { "Have you seen anything?", "Bye." }, Choices());
                Pick(host, "Bye.");
                Assert.True(Until(host, () => !Menu.paoIsValid()));
                Talk(host);
                SkipToChoices(host);
                Assert.Equal(new[] { "Have you seen anything?", "Bye." }, Choices());
                Click(host, 960, 300, 1);
                Assert.False(Menu.paoIsValid());

                // A required choice: neither a right click nor the bar cell leaves.
                Game.paoDialogArray[0].paoSubCaption();
                Line(2).m_flagE = true;
                Talk(host);
                SkipToChoices(host);
                Rectangle bar = Game.paoInventoryCells[Game.paoInventoryCells.Length - 1];
                Click(host, 960, 300, 1);
                Click(host, bar.x + 5, bar.y + 5);
                Assert.True(Menu.showingChoices);
                Line(2).m_flagE = false;
                Pick(host, "Hello, owl.");
                SkipToChoices(host);
                Click(host, bar.x + 5, bar.y + 5);
                Assert.False(Menu.paoIsValid());

                // Goto root: after the owl's answer the greeting starts again.
                Game.paoDialogArray[0].paoSubCaption();
                Line(5).m_conditionsCount = -1;
                Talk(host);
                Pick(host, "Have you seen anything?");
                Assert.True(Until(host, () => Owl.__293() && Page(Owl)[0] == "A lamp blinks in the garden."));
                Frames(host, 16);
                Click(host, 960, 300);
                Assert.Equal(new[] { "Hoo! Who is there?" }, Page(Owl));
                Line(5).m_conditionsCount = 0;
                SkipToChoices(host);
                Click(host, 960, 300, 1);

                // A sentence two others list shows once both are said, and solves its box on show.
                Game.paoDialogArray[0].paoSubCaption();
                Line(2).m_excludedIds = new[] { 6 };
                Line(6).m_onShow = 3;
                Talk(host);
                Pick(host, "Have you seen anything?");
                SkipToChoices(host);
                Assert.Equal(new[] { "Hello, owl.", "Bye." }, Choices());
                Assert.False(Game.paoOpenFile66(3));
                Pick(host, "Hello, owl.");
                Assert.True(Until(host, () => Line(6).m_visible));
                Assert.True(Game.paoOpenFile66(3));
            }
        }
    }
}
