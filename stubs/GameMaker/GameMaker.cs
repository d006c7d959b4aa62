/*
 * GameMaker: the small replacement for the game's editor, which can't be had. It writes the
 * sample game's data with the game's own writers (G.WriteString, G.WriteByteInt,
 * G.WriteByteBool, G.WriteTwoBytes, G.WriteFourBytes) in the layout Game.ReadGame
 * reads (the layout comment above it): data/game.pack (game.dat, graphics.dat, sounds.dat), the
 * built-in font and pictures under data/Resources, the cinematic video and the WAV files.
 * Usage: dotnet run --project stubs/GameMaker -- [data folder]   (default: the repo's data folder)
 */
using System;
using System.IO;

/// <summary>
/// Writes the sample game's data files into a folder, which is the first command-line argument or
/// else Application.dataPath. WriteGame builds game.dat field by field in the shared stream d. Sp,
/// Graphic and Sfx append pictures and sounds to the gfx and sfx streams and write each one's
/// offset and length into d, so every record in d points into those two streams. Main puts 16 zero
/// bytes at the start of gfx and sfx before WriteGame runs, so no stored offset is ever 0. Many
/// helpers return Action delegates instead of writing at once, which lets N8 or N16 write a list's
/// count (one byte or two) ahead of its items. Once WriteGame has finished, Main encodes d, gfx and
/// sfx into game.pack and then writes the font, pictures, video and WAV files beside it.
/// </summary>
public static class GameMaker
{
    const int LEFT = AnimDir.LEFT, RIGHT = AnimDir.RIGHT, FRONT = AnimDir.FRONT, BACK = AnimDir.BACK;

    // game.dat, graphics.dat (starting with padding: offset 0 means "no image") and sounds.dat.
    static MemoryStream d = new MemoryStream();
    static MemoryStream gfx = new MemoryStream();
    static MemoryStream sfx = new MemoryStream();

    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : UnityEngine.Application.dataPath;
        gfx.Write(new byte[16]);
        sfx.Write(new byte[16]);

        WriteGame();

        Write(data, "game.pack", DataFiles.Pack(new[] { "game.dat", "graphics.dat", "sounds.dat" },
            new[] { DataFiles.Encode(d.ToArray()), DataFiles.Encode(gfx.ToArray()), DataFiles.Encode(sfx.ToArray()) }));
        Write(data, "Resources/Texts/font.bytes", Font);
        Write(data, "Resources/Textures/font.png", FontPng);
        Write(data, "Resources/Textures/backgroundText.png", DataFiles.Png(32, 32, 0x000000));
        Write(data, "Resources/Textures/loading.png", DataFiles.Png(256, 256, 0x808080));
        Write(data, "Videos/ending.agev", DataFiles.Video(320, 180, 2, 0x102040, 0x203060, 0x304080, 0x4050A0));
        Write(data, "Videos/ending.wav", DataFiles.Wav(2000, 300));
        Write(data, "Songs/MENU.wav", DataFiles.Wav(400, 440));
        Write(data, "Songs/room.wav", DataFiles.Wav(400, 330));
        Write(data, "Ambient/rain.wav", DataFiles.Wav(300, 200));
        Write(data, "Voices/owl_hello.wav", DataFiles.Wav(12000, 520));
    }

    static void Write(string data, string name, byte[] bytes)
    {
        string path = Path.Combine(data, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        Console.WriteLine(path + " (" + bytes.Length + " bytes)");
    }

    //
    // Field writers (into game.dat)
    //

    static void S(string v) { G.WriteString(d, v); }
    static void B(int v) { G.WriteByteInt(d, v); }
    static void Bo(bool v) { G.WriteByteBool(d, v); }
    static void I16(int v) { G.WriteTwoBytes(d, v); }
    static void I32(int v) { G.WriteFourBytes(d, v); }
    static void T(string english, string french) { S(english); S(french); }
    static void R(int x, int y, int w, int h) { I16(x); I16(y); I16(w); I16(h); }

    static void Sc(params string[] instructions)
    {
        I16(instructions.Length);
        foreach (string instruction in instructions)
        {
            S(instruction);
        }
    }

    static void N8(params Action[] items)
    {
        B(items.Length);
        foreach (Action item in items)
        {
            item();
        }
    }

    static void N16(params Action[] items)
    {
        I16(items.Length);
        foreach (Action item in items)
        {
            item();
        }
    }

    static int Graphic(byte[] bytes)
    {
        int offset = (int)gfx.Position;
        gfx.Write(bytes);
        return offset;
    }

    // Sprite record: size, alternative size, offset, sheet width and height. The alternative image
    // (read when the quality option is low) is the same placeholder, stored right after.
    static void Sp(int w, int h, int rgb)
    {
        byte[] png = DataFiles.Png(w, h, rgb);
        int offset = Graphic(png);
        Graphic(png);
        I32(png.Length);
        I32(png.Length);
        I32(offset);
        I16(w);
        I16(h);
    }

    static void NoSp() { I32(0); }

    // Background: one untiled sprite.
    static void Bg(int w, int h, int rgb)
    {
        B(1);
        B(0);
        B(0);
        I16(w);
        I16(h);
        Sp(w, h, rgb);
    }

    static void Layer(int w, int h, int rgb, bool visible, string effect, int speed)
    {
        if (w == 0)
        {
            B(0);
        }
        else
        {
            Bg(w, h, rgb);
        }
        Bo(visible);
        S(effect);
        I16(speed);
    }

    // One event of an EV list (written with N16).
    static Action On(int type, string param1, string param2, params string[] script)
    {
        return () => { B(type); S(param1); S(param2); Sc(script); };
    }

    // Built-in and game font: 16 glyph cells of 32 x 48 per row in a 512 texture.
    const string Characters = "!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~àâçéèêëîïôùûüÉÀ";
    static readonly byte[] Font = FontBody();
    static readonly byte[] FontPng = DataFiles.Png(512, 512, 0xFFFFFF);

    static byte[] FontBody()
    {
        MemoryStream s = new MemoryStream();
        G.WriteTwoBytes(s, 512);
        G.WriteByteInt(s, 44);
        G.WriteByteInt(s, 16);
        G.WriteByteInt(s, Characters.Length);
        G.WriteString(s, Characters);
        for (int i = 0; i < Characters.Length; i++)
        {
            G.WriteTwoBytes(s, i % 16 * 32);
            G.WriteTwoBytes(s, i / 16 * 48);
            G.WriteTwoBytes(s, 24);
            G.WriteTwoBytes(s, 40);
        }
        return s.ToArray();
    }

    //
    // The sample game
    //

    static void WriteGame()
    {
        B(2);
        S("english");
        B((int)Localization.ALPHABET.LATIN);
        S("french");
        B((int)Localization.ALPHABET.LATIN);
        Bo(false);          // isDeveloperMode developer mode (no destiny ids in the scenario)
        Bo(false);          // isSingleLanguage one language for texts and voices
        S("Separate");      // volumeMode volume rows
        Bo(true);           // playMenuSong MENU song in the intro
        Bo(true);           // hasSaveAndLoad save and load
        I16(2000);          // splash 1 lasts 2 s
        I16(0);
        MenuTerms();

        I32(Graphic(FontPng));
        I32(FontPng.Length);
        d.Write(Font);

        S("255,255,255");   // narrator speech and dialog choices
        S("255,220,120");   // hovered choice
        S("255,200,0");     // credits highlight
        S("255,255,255");   // credits and menu rows
        S("160,200,255");   // option values
        Sp(1920, 1080, 0x203040);   // menu
        Sp(1920, 1080, 0x304020);   // help
        Sp(1920, 1080, 0x000000);   // splash 1
        NoSp();                     // splash 2
        Sp(64, 64, 0xFFFFFF);       // arrows: left, left greyed, right, right greyed
        Sp(64, 64, 0x808080);
        Sp(64, 64, 0xFFFFFF);
        Sp(64, 64, 0x808080);
        Sp(64, 64, 0xFFFF00);       // cursor
        Sp(32, 32, 0x000000);       // black square
        Sp(64, 64, 0x00FF00);       // options preview

        I32(2);                     // chapters: 0 from the start, 1 after the puzzle box 3
        I32(0);
        Sp(960, 540, 0x405060);
        NoSp();
        I32(3);
        Sp(960, 540, 0x605040);
        Sp(960, 540, 0x505050);

        N16(() => T("@Sample game", "@Jeu d'exemple"),
            () => T("Written with the GameMaker", "Écrit avec le GameMaker"),
            () => T("", ""),
            () => T("@Thank you", "@Merci"),
            () => T("for playing", "d'avoir joué"));

        // COLOR FILTER styles (Game.colorFilterStyles) and the filter, one row per style.
        N16(() => { S("WARM"); I16(1); });
        Sp(256, 1, 0xFFC080);

        // Effects: the garden's first mask layer in grays, the room seen through the warm filter.
        N16(() => { S("gray"); I16(1); S("GRAYSCALE"); I16(0); },
            () => { S("warm"); I16(1); S("COLOR FILTER"); I16(1); S("Style"); S("WARM"); });

        N16(Hero, Owl, Key, Chest, Lamp, Firefly, Cat);

        N8(Player("hero", 0xC08040, On(UserEvent.USE, "key", "*", "setVariable hint nothing")), Player("owl", 0x806040));

        N8(Room, Garden);
        N16(OwlTalk);

        N8(() =>
        {
            S("ending");
            S("ending.agev");
            S("ending");
            N8(() => { I32(0); I32(1000); S("The owl flies away into the night."); },
               () => { I32(1000); I32(2000); S("The lamp goes out."); });
            S("ending.agev");
            S("ending");
            N8(() => { I32(0); I32(1000); S("Le hibou s'envole dans la nuit."); },
               () => { I32(1000); I32(2000); S("La lampe s'éteint."); });
            I16(1778);
            Bo(true);
            Bo(true);
        });

        N16(() => Sfx("pickup", 150, 880), () => Sfx("meow", 200, 660), () => Sfx("door", 200, 220));

        I32(5);
        ScenarioBox(Box.TYPE.START, 1, null, new string[0], new[] { "setVariable weather clear" }, "1", new int[0], 2);
        ScenarioBox(Box.TYPE.STEP, 2, null, new[] { "setPlayer owl owl", "setPlayer hero hero", "goToScene room" }, new string[0], "2", new[] { 1 }, 3);
        ScenarioBox(Box.TYPE.PUZZLE, 3, null, new string[0], new[] { "playSound pickup" }, "3", new[] { 2 }, 4);
        ScenarioBox(Box.TYPE.CINEMATIC, 4, "ending", new[] { "stopSong" }, new string[0], "4", new[] { 3 }, 5);
        ScenarioBox(Box.TYPE.END, 5, null, new[] { "stopAmbientNoise 0" }, new string[0], "5", new[] { 4 });
    }

    static void MenuTerms()
    {
        T("Start game", "Nouvelle partie");
        T("Load", "Charger");
        T("Save", "Sauvegarder");
        T("Continue", "Continuer");
        T("Chapters", "Chapitres");
        T("Resume", "Reprendre");
        T("Options", "Options");
        T("Help", "Aide");
        T("Credits", "Crédits");
        T("Quit", "Quitter");
        T("Back", "Retour");
        T("Return to game", "Retour au jeu");
        T("Language", "Langue");
        T("Voices language", "Langue des voix");
        T("Texts language", "Langue des textes");
        T("Subtitles", "Sous-titres");
        T("Speed", "Vitesse");
        T("Sounds", "Sons");
        T("Music", "Musique");
        T("Voices", "Voix");
        T("Text size", "Taille du texte");
        T("Interface size", "Taille de l'interface");
        T("Graphics", "Graphismes");
        T("Screen mode", "Mode d'écran");
        T("Full screen", "Plein écran");
        T("On", "Oui");
        T("Off", "Non");
        T("None", "Aucun");          // termSubtitlesNone..31: subtitle modes NONE, SLOW, FAST, MANUAL
        T("Slow", "Lents");
        T("Fast", "Rapides");
        T("Manual", "Manuels");
        T("High", "Haute");          // termQualityHigh, termQualityLow: quality HIGH, LOW
        T("Low", "Basse");
        T("Empty", "Vide");
        T("Yes", "Oui");
        T("No", "Non");
    }

    //
    // Objects
    //

    // Object fields up to the hit-box flag: no trail, turns on the spot in 0.1 s steps.
    static void ObjHead(string id, int hotX, int hotY, int speedX, int speedY, string colour, string english, string french, bool hitBox)
    {
        S(id);
        I16(hotX);
        I16(hotY);
        I16(0);
        I16(0);
        I16(speedX);
        I16(speedY);
        Bo(false);
        I16(20);
        B(8);
        Bo(true);
        I16(100);
        S(colour);
        Bo(false);
        T(english, french);
        Bo(false);
        Bo(hitBox);
    }

    static Action Sheet(int w, int h, int rgb, PACKGROUP group = PACKGROUP.OBJ, string scene = "")
    {
        return () => { Sp(w, h, rgb); B((int)group); S(scene); };
    }

    // Anim: no trigger frame, loops forever unless once, no inner loop; frames(d) gives the
    // frames of direction d; fly lists the FLY sprites it loads.
    static Action Anim(string name, int fps, bool once, PROFILE profile, int defaultDir, Func<int, Action[]> frames, params int[] fly)
    {
        return () =>
        {
            S(name);
            B(fps);
            I16(-1);
            I16(once ? 0 : -1);
            I16(0);
            I16(-1);
            I16(0);
            B((int)profile);
            for (int dir = 0; dir < AnimDir.COUNT; dir++)
            {
                N8(frames(dir));
            }
            B(defaultDir);
            B(fly.Length);
            foreach (int sprite in fly)
            {
                I16(sprite);
            }
        };
    }

    // Frame drawn at (0, 0, w, h) from the sheet's (sx, sy, w, h); mask is a graphics offset (0:
    // none); sub holds the sub-object rectangles.
    static Action Fr(int sprite, int sx, int sy, int w, int h, int mask = 0, params int[] sub)
    {
        return () =>
        {
            I16(0);
            I16(0);
            R(0, 0, w, h);
            Bo(mask == 0);
            if (mask == 0)
            {
                I32(0);
            }
            else
            {
                I32(w * h / 8);
                I32(mask);
            }
            I16(sprite);
            R(sx, sy, w, h);
            Bo(false);
            Bo(false);
            B(sub.Length / 4);
            for (int i = 0; i < sub.Length; i++)
            {
                I16(sub[i]);
            }
        };
    }

    static Action[] None = new Action[0];

    // Talk frames: six, two in each third of a direction, where SceneObj.NextTalkFrame picks random frames.
    static Action[] Talk(Func<int, Action> frame)
    {
        Action[] frames = new Action[6];
        for (int i = 0; i < 6; i++)
        {
            frames[i] = frame(i);
        }
        return frames;
    }

    static void Hero()
    {
        ObjHead("hero", 48, 188, 300, 200, "255,255,200", "Hero", "Héros", true);
        NoSp();
        NoSp();
        N16(Sheet(384, 384, 0xC08040));
        N8();
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir <= BACK ? new[] { Fr(0, 96 * dir, 0, 96, 192) } : None),
           Anim("WALK", 8, false, PROFILE.NONE, RIGHT, dir => dir <= BACK ? new[] { Fr(0, 96 * dir, 0, 96, 192), Fr(0, 96 * dir, 192, 96, 192) } : None),
           Anim("TALK", 8, false, PROFILE.CALM, FRONT, dir => dir <= FRONT ? Talk(i => Fr(0, 96 * dir, 192 * (i % 2), 96, 192)) : None));
        N16();
    }

    static void Owl()
    {
        ObjHead("owl", 48, 92, 0, 0, "200,200,255", "Owl", "Hibou", true);
        NoSp();
        NoSp();
        N16(Sheet(96, 96, 0x806040), Sheet(288, 96, 0x907050, PACKGROUP.FLY));
        N8();
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 96, 96) } : None),
           Anim("TALK", 6, false, PROFILE.CALM, FRONT, dir => dir == FRONT ? Talk(i => Fr(1, 96 * (i % 3), 0, 96, 96)) : None, 1),
           Anim("HOOT", 4, true, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 96, 96), Fr(0, 0, 0, 96, 96) } : None));
        N16();
    }

    static void Key()
    {
        ObjHead("key", 32, 60, 0, 0, "255,255,255", "Key", "Clé", false);
        Sp(64, 64, 0xE0C000);
        NoSp();
        N16(Sheet(64, 64, 0xE0C000));
        N8();
        byte[] mask = new byte[64 * 64 / 8];
        Array.Fill(mask, (byte)0xFF);
        int maskOffset = Graphic(mask);
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 64, 64, maskOffset) } : None));
        N16();
    }

    static void Chest()
    {
        ObjHead("chest", 80, 124, 0, 0, "255,255,255", "Chest|Open chest", "Coffre|Coffre ouvert", true);
        NoSp();
        NoSp();
        N16(Sheet(160, 128, 0x603010));
        N8(() => { S("lock"); T("Lock", "Serrure"); });
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 160, 128, 0, 60, 40, 40, 40) } : None));
        N16();
    }

    static void Lamp()
    {
        ObjHead("lamp", 32, 124, 0, 0, "255,255,255", "Lamp", "Lampe", true);
        NoSp();
        NoSp();
        N16(Sheet(128, 128, 0xFFE080));
        N8();
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 64, 128) } : None),
           Anim("ON", 4, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 64, 128), Fr(0, 64, 0, 64, 128) } : None),
           Anim("SWITCH", 1, true, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 64, 128), Fr(0, 64, 0, 64, 128) } : None));
        N16();
    }

    static void Firefly()
    {
        ObjHead("firefly", 16, 16, 0, 0, "255,255,255", "", "", true);
        NoSp();
        NoSp();
        N16(Sheet(32, 32, 0xFFFF80));
        N8();
        N8(Anim("STOP", 1, false, PROFILE.NONE, FRONT, dir => dir == FRONT ? new[] { Fr(0, 0, 0, 32, 32) } : None));
        N16();
    }

    static void Cat()
    {
        ObjHead("cat", 32, 60, 250, 150, "255,200,200", "[hero]'s cat", "Le chat de [hero]", true);
        NoSp();
        NoSp();
        N16(Sheet(128, 128, 0x404040, PACKGROUP.SCN, "garden"));
        N8();
        N8(Anim("STOP", 1, false, PROFILE.NONE, RIGHT, dir => dir <= RIGHT ? new[] { Fr(0, 64 * dir, 0, 64, 64) } : None),
           Anim("WALK", 8, false, PROFILE.NONE, RIGHT, dir => dir <= RIGHT ? new[] { Fr(0, 64 * dir, 0, 64, 64), Fr(0, 64 * dir, 64, 64, 64) } : None));
        N16();
    }

    // Player: scrolls the scene smoothly, keeps its items' icons loaded, 64-pixel portrait.
    static Action Player(string id, int portrait, params Action[] events)
    {
        return () =>
        {
            S(id);
            Bo(true);
            Bo(true);
            Bo(false);
            Sp(64, 64, portrait);
            N16(events);
        };
    }

    //
    // Scenes
    //

    // Scene object: scale and zoom tables are (y, per mille) pairs; path and sheet fill slot 0.
    static Action SceneObj(string obj, int x, int y, int[] scale, int[] zoom, Action path, Action sheet)
    {
        return () =>
        {
            S(obj);
            I16(x);
            I16(y);
            I16(0);
            Bo(false);
            B(scale.Length / 2);
            foreach (int v in scale)
            {
                I16(v);
            }
            B(zoom.Length / 2);
            foreach (int v in zoom)
            {
                I16(v);
            }
            for (int i = 0; i < 8; i++)
            {
                if (i == 0 && path != null)
                {
                    path();
                }
                else
                {
                    B(0);
                }
            }
            for (int i = 0; i < 8; i++)
            {
                Bo(i == 0 && sheet != null);
                if (i == 0 && sheet != null)
                {
                    sheet();
                }
            }
        };
    }

    // Walk sheet: runs are (row, first column, count) triples of plain cells; zone runs are named
    // "puddle" when given.
    static Action WalkSheet(int[] runs, int[] puddle, params Action[] cells)
    {
        return () =>
        {
            I16(runs.Length / 3);
            foreach (int v in runs)
            {
                I16(v);
            }
            N16(cells);
            I16(puddle.Length / 3);
            for (int i = 0; i < puddle.Length; i += 3)
            {
                S("puddle");
                I16(puddle[i]);
                I16(puddle[i + 1]);
                I16(puddle[i + 2]);
            }
        };
    }

    // Cell with every turn allowed, approached for an object, a door or a use (-1: face it).
    static Action Cell(int column, int row, string obj = "", string door = "", int doorDir = -1, string cursor = "", string target = "")
    {
        return () =>
        {
            I16(column);
            I16(row);
            B(0xFF);
            Bo(false);
            I16(0);
            I16(0);
            S("");
            S(obj); I32(0); S(""); B(-1);
            S(""); I32(0); S(""); B(-1);
            S(door); I32(0); S(""); B(doorDir);
            S(cursor); S(target); I32(0); S(""); B(-1);
            S(""); S(""); I32(0); S(""); B(-1);
        };
    }

    static Action Door(string name, int x, int y, int w, int h, string english, string french)
    {
        return () => { S(name); R(x, y, w, h); T(english, french); Bo(true); };
    }

    static void Room()
    {
        S("room");
        S("room");
        I16(1920);
        I16(1080);
        Bg(1920, 1080, 0x402010);
        Bo(true);
        S("");
        S("warm");          // scene effect
        // No mask layers (4) and no far layers (2).
        for (int i = 0; i < 6; i++)
        {
            Layer(0, 0, 0, false, "", 0);
        }
        // A wall stands in columns 58 to 61 of rows 52 to 57: the way round is below it.
        int[] runs = new int[3 * 17];
        for (int row = 52, i = 0; row <= 62; row++)
        {
            if (row <= 57)
            {
                runs[i++] = row; runs[i++] = 2; runs[i++] = 56;
                runs[i++] = row; runs[i++] = 62; runs[i++] = 56;
            }
            else
            {
                runs[i++] = row; runs[i++] = 2; runs[i++] = 116;
            }
        }
        N8(SceneObj("hero", 300, 950, new[] { 700, 800, 1000, 1000 }, new int[0], null,
               WalkSheet(runs, new int[0], Cell(54, 59, obj: "key"), Cell(88, 57, obj: "owl"),
                   Cell(72, 55, obj: "chest", cursor: "key", target: "chest"), Cell(112, 58, door: "toGarden", doorDir: RIGHT))),
           SceneObj("owl", 1500, 880, new int[0], new int[0], null, null),
           SceneObj("key", 900, 950, new int[0], new int[0], null, null),
           SceneObj("chest", 1200, 860, new int[0], new int[0], null, null));
        N8(() => { S("window"); R(200, 200, 300, 300); T("Window: {weather}", "Fenêtre : {weather}"); Bo(false); Bo(false); });
        N8(Door("toGarden", 1750, 480, 170, 520, "Garden", "Jardin"));
        N16(On(UserEvent.ENTER, "room", "", "stopAmbientNoise 1"),
            On(UserEvent.SELECT, "key", "", "playSound pickup", "addItem key", "hideObject key"),
            On(UserEvent.SELECT, "owl", "", "startDialog owlTalk"),
            On(UserEvent.SELECT, "chest", "lock", "setVariable chest locked", "playAnim owl HOOT dialog owlTalk 5"),
            On(UserEvent.USE, "key", "chest", "removeItem key", "setCaption chest 1", "playSound pickup"),
            On(UserEvent.LABEL, "window", "", "walk hero 300 900 window"),
            On(UserEvent.POST, "hero", "window", "setVariable weather rain"),
            On(UserEvent.DOOR, "toGarden", "", "playSound door", "goToScene garden"));
        N8();
    }

    static void Garden()
    {
        S("garden");
        S("");
        I16(3000);
        I16(1080);
        Bg(3000, 1080, 0x204020);
        Bo(true);
        S("");
        S("");
        Layer(3000, 1080, 0x103010, false, "gray", 0);
        for (int i = 1; i < 4; i++)
        {
            Layer(0, 0, 0, false, "", 0);
        }
        Layer(1500, 1080, 0x101030, true, "", 300);
        Layer(0, 0, 0, false, "", 0);
        int[] runs = new int[3 * 9];
        for (int row = 54, i = 0; row <= 62; row++)
        {
            runs[i++] = row; runs[i++] = 1; runs[i++] = 185;
        }
        N8(SceneObj("hero", 150, 950, new int[0], new[] { 850, 1000, 1000, 1150 }, null,
               WalkSheet(runs, new[] { 61, 90, 6, 62, 90, 6 }, Cell(3, 58, door: "toRoom", doorDir: LEFT))),
           SceneObj("cat", 80, 950, new int[0], new int[0], null, WalkSheet(runs, new int[0])),
           SceneObj("firefly", 600, 400, new int[0], new int[0],
               () => N8(() => { I16(600); I16(400); S("SPOT"); I16(150); I16(0); },
                        () => { I16(900); I16(300); S("tree"); I16(150); I16(1000); },
                        () => { I16(1200); I16(420); S("SPOT"); I16(150); I16(0); }), null),
           SceneObj("lamp", 2000, 700, new int[0], new int[0], null, null),
           SceneObj("owl", 2800, 300, new int[0], new int[0], null, null));
        N8();
        N8(Door("toRoom", 0, 480, 150, 520, "Room", "Chambre"));
        N16(On(UserEvent.ENTER, "garden", "", "playSong room", "playAmbientNoise rain 60", "follow cat hero -2 0", "startPath firefly 0", "hideObject firefly", "startGoal lamp off", "fadeMask 0 in 2", "delay thunder 3"),
            On(UserEvent.ENTERSWITCH, "garden", "", "playAmbientNoise rain 60"),
            On(UserEvent.EXIT, "garden", "", "stopGoal lamp", "stopPath firefly", "stopAmbientNoise 1"),
            On(UserEvent.DELAY, "thunder", "", "playSound door", "setGoal lamp 1"),
            On(UserEvent.SPOT, "firefly", "tree", "fadeMask 0 out 2"),
            On(UserEvent.CELLIN, "hero", "puddle", "return 1"),
            On(UserEvent.SELECT, "lamp", "", "nextGoal lamp"),
            On(UserEvent.SELECT, "cat", "", "playSound meow", "previousGoal lamp"),
            On(UserEvent.DOOR, "toRoom", "", "goToScene room"));
        N8(() =>
        {
            S("lamp");
            N8(() => { S("off"); Sc("playAnim lamp SWITCH goal lamp"); Sc(); },
               () => { S("on"); Sc("playAnim lamp ON", "showObject firefly", "delayGoal lamp 2 1 0"); Sc(); });
        });
    }

    //
    // Dialog, sounds, scenario
    //

    // Sentence: shows lists the ids shown once it is said; quit ends the dialog after it.
    static Action Sentence(int id, bool player, string speaker, string english, string french, string voice = null, int[] shows = null,
        bool quit = false, bool showAtStart = true, bool said = true, string[] script = null, bool neverHide = false, bool random = false, params Action[] children)
    {
        return () =>
        {
            I16(id);
            Bo(player);
            S(speaker);
            T(english, french);
            Bo(voice != null);
            if (voice != null)
            {
                B(1); S(voice);
                B(1); S(voice);
            }
            Bo(false);
            I16(0);
            shows = shows ?? new int[0];
            B(shows.Length);
            foreach (int shown in shows)
            {
                I16(shown);
            }
            Bo(quit);
            B(-1);
            S("");
            Bo(false);
            S("");
            Bo(false);
            Bo(random);
            Bo(false);
            Bo(false);
            Bo(neverHide);
            Bo(showAtStart);
            Bo(!said);
            I32(0);
            I32(0);
            S("");
            Sc(script ?? new string[0]);
            N8(children);
        };
    }

    static void OwlTalk()
    {
        S("owlTalk");
        Sc("setVariable talking owl");
        Sc("setVariable talking no");
        // The owl's greeting has two pages (paragraphs), the second one two lines long.
        Sentence(1, false, "", "", "", said: false, children: new[] {
            Sentence(8, false, "owl", "Hoo! Who is there?\nI am the owl of this old room, and I see all that moves in the dark.",
                "Hou ! Qui est là ?\nJe suis le hibou de cette vieille chambre, et je vois tout ce qui bouge dans le noir.", voice: "owl_hello", children: new[] {
                Sentence(2, true, "", "Hello, owl.", "Bonjour, hibou.", shows: new[] { 10 }, children: new[] {
                    // Variants are separated by \u0002; random picks one each time.
                    Sentence(3, false, "owl", "Hoo! Hello, stranger.\u0002Hoo! Welcome, stranger.\u0002Hoo! Good evening, stranger.",
                        "Hou ! Bonjour, étranger.\u0002Hou ! Bienvenue, étranger.\u0002Hou ! Bonsoir, étranger.", random: true, children: new[] {
                        Sentence(9, false, "VOICE-OVER", "The owl blinks slowly.", "Le hibou cligne lentement des yeux.") }) }),
                Sentence(4, true, "", "Have you seen anything?", "As-tu vu quelque chose ?", shows: new[] { 6 }, children: new[] {
                    Sentence(5, false, "owl", "A lamp blinks in the garden.", "Une lampe clignote dans le jardin.") }),
                Sentence(6, true, "", "Thank you. Goodbye.", "Merci. Au revoir.", quit: true, showAtStart: false, script: new[] { "success 3" }),
                // Wider than the band: it scrolls while hovered.
                Sentence(10, true, "", "Tell me, wise old owl, what do you make of the strange lights that blink beyond the garden wall every night?",
                    "Dis-moi, vieux hibou, que penses-tu des étranges lumières qui clignotent chaque nuit derrière le mur du jardin ?",
                    showAtStart: false, children: new[] {
                    Sentence(11, false, "owl", "Hoo! One question at a time.", "Hou ! Une question à la fois.") }),
                Sentence(7, true, "", "Bye.", "Salut.", quit: true, neverHide: true) }) })();
    }

    // SFX record: the whole WAV sits in sounds.dat; its 44-byte header is skipped.
    static void Sfx(string name, int ms, int hz)
    {
        byte[] wav = DataFiles.Wav(ms, hz);
        I32((int)sfx.Position);
        I32(wav.Length);
        S(name);
        I32(44);
        I32(1);
        I32(8000);
        I32(8);
        sfx.Write(wav);
    }

    static void ScenarioBox(Box.TYPE type, int id, string cinematic, string[] start, string[] end, string path, int[] parents, params int[] children)
    {
        I16((int)type);
        I32(id);
        if (type == Box.TYPE.CINEMATIC)
        {
            S(cinematic);
            S(cinematic);
        }
        Sc(start);
        Sc(end);
        S(path);
        B(parents.Length);
        foreach (int parent in parents)
        {
            I32(parent);
        }
        B(children.Length);
        foreach (int child in children)
        {
            I32(child);
        }
        B(0);
    }
}
