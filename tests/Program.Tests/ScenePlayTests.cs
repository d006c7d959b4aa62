/*
 * Scene play, driven as the example host drives it: a new game puts the hero in the room, then
 * clicks walk him, pick up and use the key, take the door, work the inventory bar and switch
 * players. Then the branches these rest on: event dispatch (wildcards, reversed pair, object
 * events, CLICK areas, LABEL and POST) and the walk (blocked zone, unreachable approach cell).
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Program.Tests
{
    [Collection("Game")]
    public class ScenePlayTests : TestHost
    {
        // Start game, first chapter: the scenario puts the hero in the room.
        public ScenePlayTests()
        {
            NewGame();
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
        }

        void ClickCell(int index)
        {
            Rectangle cell = m_game.inventoryCells[index];
            Click(cell.x + cell.width / 2, cell.y + cell.height / 2);
        }

        SceneObj Hero { get { return m_game.getActivePlayer().m_sceneObj; } }

        // Frames until the active player stops walking; returns the cells it stood in.
        List<(int, int)> Walk(HashSet<int> dirs = null)
        {
            List<(int, int)> cells = new List<(int, int)>();
            for (int i = 0; i < 600 && Hero.m_walkState == 1; i++)
            {
                Frame();
                cells.Add((Hero.m_x1K / 16000, Hero.m_y1K / 16000));
                dirs?.Add(Hero.m_direction);
            }
            Frames(2);
            return cells;
        }

        string Var(string name)
        {
            Variable variable = m_game.FindVariable(name);
            return variable == null ? null : variable.value;
        }

        // Adds an event whose script is the given lines.
        static UserEvent[] With(UserEvent[] events, int type, string param1, string param2, params string[] lines)
        {
            UserEvent e = new UserEvent { type = type, objectName = param1, targetName = param2, script = Sc(lines) };
            return new List<UserEvent>(events) { e }.ToArray();
        }

        [Fact]
        public void HeroWalksAroundTheWallAndTheWideSceneScrolls()
        {
            // An effect without items draws the room as it is.
            string noItems = Path.Combine(saves, "noItems");
            File.WriteAllBytes(noItems, new byte[2]);
            Scene room = m_game.GetCurrentScene();
            room.m_backgroundEffect = new Effect();
            room.m_backgroundEffect.SetupEffect(G.LoadAsset(noItems, true));
            Frame();

            float nearScale = Hero.m_spriteSize;
            Click(1030, 855);
            Assert.Equal("WALK", Hero.m_anim.name);
            // His walk animation shows its two frames in turn.
            int last = Hero.m_frameIndex, changes = 0;
            for (int i = 0; i < 32; i++)
            {
                Frame();
                changes += Hero.m_frameIndex != last ? 1 : 0;
                last = Hero.m_frameIndex;
            }
            Assert.InRange(changes, 7, 8);
            HashSet<int> dirs = new HashSet<int>();
            List<(int, int)> cells = Walk(dirs);
            Assert.Contains(cells, c => c.Item1 >= 58 && c.Item1 <= 61);
            Assert.DoesNotContain(cells, c => c.Item1 >= 58 && c.Item1 <= 61 && c.Item2 <= 57);
            Assert.Equal((1032000, 856000), (Hero.m_x1K, Hero.m_y1K));
            Assert.Equal("STOP", Hero.m_anim.name);
            Assert.Superset(new HashSet<int> { AnimDir.RIGHT, AnimDir.BACK }, dirs);
            Assert.True(Hero.m_spriteSize < nearScale);

            m_game.GoToScene("garden", true, false);
            Scene garden = m_game.GetCurrentScene();
            Assert.Equal(0, garden.m_scrollX);
            Frames(2);
            Click(1800, 950);
            Walk();
            Frames(60);
            Assert.True(Hero.m_x1K > 1500000);
            Assert.True(garden.m_scrollX > 0);
            Assert.True(garden.m_zoom > 1f);
        }

        [Fact]
        public void KeyIsTakenUsedOnTheChestAndTheDoorLeadsToTheGarden()
        {
            Player hero = m_game.getActivePlayer();
            Click(900, 930);
            Walk();
            Assert.Equal(new[] { "key" }, hero.inventory.ConvertAll(o => o.identifier));
            Assert.Equal(0, m_game.FindSceneObject("", "key").m_visibility);

            Click(1830, 80);
            Assert.True(m_game.isInventoryItemBarVisible);
            ClickCell(1);
            Assert.Equal("key", m_game.heldObject.identifier);
            Click(1200, 800);
            Assert.Null(m_game.heldObject);
            Walk();
            Assert.Empty(hero.inventory);
            Assert.Equal(1, m_game.FindObject("chest").caption.m_sub);
            Assert.Null(Var("hint"));

            Scene room = m_game.GetCurrentScene();
            room.userEventArray = With(room.userEventArray, UserEvent.EXIT, "room", "", "setVariable left room");
            Click(1830, 600);
            Walk();
            Frame();
            Assert.Equal("garden", m_game.GetCurrentScene().identifier);
            Assert.Equal("room", Var("left"));
            Assert.Equal("rain", m_game.ambientNoiseSoundtrack.name);
            Assert.Equal((150000, 950000), (Hero.m_x1K, Hero.m_y1K));

            // Back through the garden's door while the cat follows: the scene changes after the
            // garden's update, and the rain of its EXIT script fades out in the room.
            Click(40, 700);
            Walk();
            Assert.Equal("room", m_game.GetCurrentScene().identifier);
            Assert.InRange(m_game.ambientNoiseSoundtrack.GetVolume(), 0.01f, 0.59f);
            Frames(30);
            Assert.Null(m_game.ambientNoiseSoundtrack);
        }

        [Fact]
        public void BarTogglesAndPagesAndPortraitsSwitchPlayers()
        {
            Player hero = m_game.getActivePlayer();
            Click(1830, 80);
            Assert.True(m_game.isInventoryItemBarVisible);
            Click(1830, 80);
            Assert.False(m_game.isInventoryItemBarVisible);
            Click(900, 500, 1);
            Assert.True(m_game.isInventoryItemBarVisible);

            for (int i = 0; i <= m_game.itemCellCount; i++)
            {
                hero.AddItem(new Obj { identifier = "item" + i });
            }
            ClickCell(m_game.itemCellCount + 1);
            ClickCell(m_game.itemCellCount + 1);
            Assert.Equal(1, hero.m_itemScroll);
            ClickCell(0);
            Assert.Equal(0, hero.m_itemScroll);

            Scene room = m_game.GetCurrentScene();
            room.userEventArray = With(room.userEventArray, UserEvent.SWITCH, "owl", "", "setVariable switched owl");
            room.userEventArray = With(room.userEventArray, UserEvent.ENTERSWITCH, "room", "", "setVariable back room");
            ClickCell(m_game.itemCellCount + 2);
            Assert.Equal("owl", m_game.getActivePlayer().identifier);
            Assert.Equal("owl", Var("switched"));
            Assert.Equal((room, 300000, 950000), (hero.m_lastScene, hero.m_lastX1K, hero.m_lastY1K));
            ClickCell(m_game.itemCellCount + 2);
            Assert.Same(hero, m_game.getActivePlayer());

            // From the garden, the owl is switched back into the room it was left in; the hero,
            // switched away while walking, is found where he stopped.
            m_game.GoToScene("garden", false, false);
            Frames(2);
            Click(1830, 80);
            Click(700, 950);
            Frames(20);
            Click(1830, 80);
            int x = Hero.m_x1K;
            ClickCell(m_game.itemCellCount + 2);
            Assert.Same(room, m_game.GetCurrentScene());
            Assert.Equal("room", Var("back"));
            Assert.Equal((1500000, 880000), (Hero.m_x1K, Hero.m_y1K));
            ClickCell(m_game.itemCellCount + 2);
            Assert.Equal("garden", m_game.GetCurrentScene().identifier);
            Assert.Equal((x, "STOP"), (Hero.m_x1K, Hero.m_anim.name));
            Assert.Equal("rain", m_game.ambientNoiseSoundtrack.name);

            m_game.isSaveDisabled = true;
            ClickCell(m_game.inventoryCells.Length - 2);
            Assert.Equal(MenuGame.ID_MAIN, m_game.menuGame.m_id);
            Assert.False(m_game.isInventoryItemBarVisible);
            Assert.Equal(string.Empty, m_game.menuGame.menuItemsText[3]);
        }

        [Fact]
        public void EventsFallBackToWildcardsAndReversedPairs()
        {
            Player hero = m_game.getActivePlayer();
            Scene room = m_game.GetCurrentScene();
            Obj owl = m_game.FindObject("owl");
            hero.AddItem(m_game.FindObject("key"));
            hero.AddItem(m_game.FindObject("lamp"));

            // No scene or owl event for the key: the hero's (key, "*") runs.
            Click(1830, 80);
            ClickCell(1);
            Click(1500, 830);
            Assert.Equal("nothing", Var("hint"));
            Assert.Null(m_game.heldObject);

            // An event of the owl itself runs instead, and the hero's fallback does not.
            m_game.variableList.Clear();
            owl.userEventArray = With(owl.userEventArray, UserEvent.USE, "key", "owl", "setVariable owl used");
            Click(1830, 80);
            ClickCell(1);
            Click(1500, 830);
            Assert.Equal("used", Var("owl"));
            Assert.Null(Var("hint"));

            // Key on lamp in the bar also matches the reversed pair (lamp, key).
            room.userEventArray = With(room.userEventArray, UserEvent.USE, "lamp", "key", "setVariable pair reversed");
            Click(1830, 80);
            ClickCell(1);
            ClickCell(2);
            Assert.Equal("reversed", Var("pair"));
            Assert.False(m_game.isInventoryItemBarVisible);

            // A CLICK area fires only for a click inside it.
            room.userEventArray = With(room.userEventArray, UserEvent.CLICK, "room", "0,900,700,1080", "setVariable area yes");
            Click(1200, 1000);
            Assert.Null(Var("area"));
            Click(600, 1000);
            Assert.Equal("yes", Var("area"));

            // The window label walks the hero under it; POST fires on arrival.
            Walk();
            Click(350, 350);
            Walk();
            Assert.Equal("rain", Var("weather"));
        }

        [Fact]
        public void BlockedZonesAndUnreachableCellsStopTheWalk()
        {
            // Every neighbour of the owl's approach cell (88, 57) is made a dead end.
            foreach (SceneCell cell in Hero.m_sheets[0].m_cells)
            {
                if (Math.Abs(cell.column - 88) <= 1 && Math.Abs(cell.row - 57) <= 1 && (cell.column, cell.row) != (88, 57))
                {
                    Array.Fill(cell.allowedDirs, false);
                }
            }
            Click(1500, 830);
            Frames(30);
            Assert.Equal((300000, 950000), (Hero.m_x1K, Hero.m_y1K));
            Assert.Null(m_game.menuDialog.dialog);

            // Clicked while he walks, he stops where he is, in his stop animation, facing his way.
            Click(1000, 950);
            Assert.Equal("WALK", Hero.m_anim.name);
            Click(1500, 830);
            int x = Hero.m_x1K;
            Frames(10);
            Assert.Equal((x, "STOP", AnimDir.RIGHT), (Hero.m_x1K, Hero.m_anim.name, Hero.m_direction));

            // The puddle's CELLIN returns 1: the hero is put back in the cell before it.
            m_game.GoToScene("garden", true, false);
            Scene garden = m_game.GetCurrentScene();
            Click(garden.DocToScreenX(1490), garden.DocToScreenY(992));
            Walk();
            Assert.True(Hero.m_x1K / 16000 < 90 || Hero.m_y1K / 16000 < 61);
            Assert.Equal("STOP", Hero.m_anim.name);

            // A CELLIN returning 0 lets him in; leaving fires CELLOUT.
            garden.userEventArray = Array.FindAll(garden.userEventArray, e => e.type != UserEvent.CELLIN);
            garden.userEventArray = With(garden.userEventArray, UserEvent.CELLIN, "hero", "puddle", "setVariable wet yes");
            garden.userEventArray = With(garden.userEventArray, UserEvent.CELLOUT, "hero", "puddle", "setVariable wet no");
            Click(garden.DocToScreenX(1490), garden.DocToScreenY(992));
            Walk();
            Assert.Equal("puddle", Hero.m_zone);
            Assert.Equal("yes", Var("wet"));
            Click(700, 950);
            Walk();
            Assert.Equal("no", Var("wet"));
        }
    }
}
