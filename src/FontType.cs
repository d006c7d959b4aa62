/*
 * Bitmap-font renderer that loads a glyph atlas texture and a table of glyph rectangles, either
 * from Resources or from packed asset data, then measures strings and draws them as screen-space
 * quad meshes. Both loaders read the same layout: texture size, line distance, space width,
 * rectangle count, a character string, then one x/y/width/height record per rectangle. A
 * character's position in that string indexes the rectangle array. DrawText builds one quad per
 * glyph into one of two dynamic meshes, switching meshes after each call that draws glyphs.
 * DrawSubtitle wraps text through G.SplitTextIntoLines and centres each line; cleanMemory releases
 * what a loader created.
 */
using System.Collections.Generic;

using UnityEngine;


public class FontType
{
	public Shader shader;
	public Shader shaderTextBackground;
	public Texture2D texture; 
	public Texture2D textureTextBackground;
	public Material material;
	public Material materialTextBackground;


	/// <summary>
	/// Pixel size used to turn glyph rectangles into UVs. Both UV axes divide by it, so the atlas
	/// is treated as square.
	/// </summary>
	public int m_textureSize;
	/// <summary>
	/// Pixel height given to every glyph quad in DrawText, whatever the height of the glyph's own
	/// rectangle.
	/// </summary>
	public int m_lineDistance;
	/// <summary>
	/// Advance in pixels for spaces, for character code 1 and for any character missing from the
	/// font.
	/// </summary>
	public int spaceWidth;
	public int m_numCharacterRects;

	/// <summary>
	/// The character at index i in this string selects m_characterRects[i].
	/// </summary>
	public string m_availableCharacters;
	/// <summary>
	/// Filled by the loaders with Add. A duplicate character throws, and so does loading again
	/// without cleanMemory, because the same dictionary instance is reused.
	/// </summary>
	public Dictionary<char,int> m_dictionaryOfAvailableCharacters = new Dictionary<char,int>();

	public Rectangle[] m_characterRects;

	/// <summary>
	/// Scale applied to measured sizes and to drawn glyph widths and heights; 1.0 draws at atlas
	/// pixel size.
	/// </summary>
	public float m_fontSize = 1.0f;   

	/// <summary>
	/// Index, 0 or 1, of the mesh that DrawText fills next.
	/// </summary>
	public int numMesh;
	/// <summary>
	/// Two dynamic meshes, so consecutive DrawText calls fill different meshes instead of rewriting
	/// the one just submitted.
	/// </summary>
	public Mesh[] meshes = new Mesh[2];
	/// <summary>
	/// Quad drawn behind the text when DrawText gets a positive label width and height.
	/// </summary>
	Mesh backgroundOfText;
	/// <summary>
	/// Rebuilt on every DrawText call, with four vertices, four UVs and six indices per glyph.
	/// </summary>
	public Vector3[] vertices;
	public Vector2[] uv;
	public int[] triangles;


    public FontType()
    {
    }
	
	
	
	/// <summary>
	/// Reads the byte array with one offset that each G.Read call advances by ref, so the read
	/// order must match the file layout. Unlike ReadFromAsset, this sets up no text-background
	/// material.
	/// </summary>
	public void LoadFromResources ()
    {
        texture = (Texture2D)Resources.Load("Textures/font", typeof(Texture2D));

        shader = Shader.Find("AGE/Text");
        material = new Material(shader);
        material.mainTexture = texture;
        
        //
        //---------------------------------------------------
        //
        int offset = 0;
        TextAsset textAsset = (TextAsset)Resources.Load("Texts/font", typeof(TextAsset));

        //
        //---------------------------------------------------
        //
        m_textureSize = G.ReadDataInt16(textAsset.bytes, ref offset);
        //
        //---------------------------------------------------
        //
        m_lineDistance = G.ReadDataByte(textAsset.bytes, ref offset);
        spaceWidth = G.ReadDataByte(textAsset.bytes, ref offset);
        // The rectangle count is one byte, so a font holds at most 255 glyph rectangles.
        m_numCharacterRects = G.ReadDataByte(textAsset.bytes, ref offset);
        m_availableCharacters = G.ReadDataString(textAsset.bytes, ref offset);
        //
        //---------------------------------------------------
        //
        m_characterRects = new Rectangle[m_numCharacterRects];

        // Each rectangle is four 16-bit values: x, y, width and height in atlas pixels.
        for (int i = 0; i < m_numCharacterRects; i++) {
            m_characterRects[i] = new Rectangle();

            m_characterRects[i].x = G.ReadDataInt16(textAsset.bytes, ref offset);
            m_characterRects[i].y = G.ReadDataInt16(textAsset.bytes, ref offset);
            m_characterRects[i].width = G.ReadDataInt16(textAsset.bytes, ref offset);
            m_characterRects[i].height = G.ReadDataInt16(textAsset.bytes, ref offset);
        }
        //
        //---------------------------------------------------
        //
        for (int i = 0; i < m_availableCharacters.Length; i++) {
            // Add throws if a character repeats in the string or if entries remain from an earlier
            // load.
            m_dictionaryOfAvailableCharacters.Add(m_availableCharacters[i], i);
        }
        //
        //---------------------------------------------------
        //
        for (int i = 0; i < 2; i++) { 
            // MarkDynamic tells Unity the mesh is rewritten often, which DrawText does on every
            // call.
            meshes[i] = new Mesh();
            
            meshes[i].MarkDynamic();
        }

        backgroundOfText = new Mesh();
        backgroundOfText.MarkDynamic();
    }
	
	/// <summary>
	/// Reads an image offset and byte size from asset, then decodes those bytes from assetGraphics
	/// into the atlas texture. The glyph table that follows in asset is read in the same order as
	/// LoadFromResources.
	/// </summary>
	public void ReadFromAsset (Asset asset, Asset assetGraphics)
    {
        int imageFilePosition = asset.ReadDataInt32();
        int imageFileSize = asset.ReadDataInt32();


        assetGraphics.SetFilePosition(imageFilePosition);
        byte[] imageData = assetGraphics.ReadDataByteArray(imageFileSize);


        // Texture2D.LoadImage resizes the texture to the decoded image, so the 4x4 size given here
        // does not limit the atlas.
        texture = new Texture2D(4, 4, TextureFormat.RGB24, false);
        texture.LoadImage(imageData);
        texture.filterMode = FilterMode.Bilinear;
        // Clamp stops bilinear sampling at the atlas edge from pulling in texels from the opposite
        // side.
        texture.wrapMode = TextureWrapMode.Clamp;


        shader = Shader.Find("AGE/Text");
        material = new Material(shader);
        material.mainTexture = texture;


        // Only this loader creates the background material used for DrawText labels.
        textureTextBackground = (Texture2D)Resources.Load("Textures/backgroundText", typeof(Texture2D));
        shaderTextBackground = Shader.Find("AGE/ClearPaoShadow");
        materialTextBackground = new Material(shaderTextBackground);
        //
        //---------------------------------------------------
        //
        m_textureSize = asset.ReadDataInt16();
        m_lineDistance = asset.ReadDataByte();
        spaceWidth = asset.ReadDataByte();
        m_numCharacterRects = asset.ReadDataByte();
        m_availableCharacters = asset.ReadDataString();
        //
        //---------------------------------------------------
        //
        m_characterRects = new Rectangle[m_numCharacterRects];

        for (int i = 0; i < m_numCharacterRects; i++) {
            m_characterRects[i] = new Rectangle();

            m_characterRects[i].x = asset.ReadDataInt16();
            m_characterRects[i].y = asset.ReadDataInt16();
            m_characterRects[i].width = asset.ReadDataInt16();
            m_characterRects[i].height = asset.ReadDataInt16();
        }
        //
        //---------------------------------------------------
        //
        for (int i = 0; i < m_availableCharacters.Length; i++) {
            m_dictionaryOfAvailableCharacters.Add(m_availableCharacters[i], i);
        }
        //
        //---------------------------------------------------
        //
        for (int i = 0; i < 2; i++) { 
            meshes[i] = new Mesh();

            meshes[i].MarkDynamic();
        }

        backgroundOfText = new Mesh();
        backgroundOfText.MarkDynamic();
    }

    /// <summary>
    /// Destroys the meshes, materials and textures and resets the glyph table, so either loader can
    /// run again. The dictionary is cleared instead of replaced because the loaders add to the
    /// existing instance.
    /// </summary>
    public void cleanMemory ()
    {
        Debug.Log("cleanMemory() called!");

        //
        //---------------------------------------------------
        //
        for (int i = 0; i < 2; i++) { 
            G.objectDestroyImmediate(meshes[i]);
            meshes[i] = null;
        }
        //
        //---------------------------------------------------
        //
        G.objectDestroyImmediate(backgroundOfText);
        backgroundOfText = null;
        //
        //---------------------------------------------------
        //
        vertices = null;
        uv = null;
        triangles = null;
        //
        //---------------------------------------------------
        //
        G.objectDestroyImmediate(material);
        material = null;
        //
        //---------------------------------------------------
        //
        G.objectDestroyImmediate(texture);        
        texture = null;

        G.objectDestroyImmediate(materialTextBackground);
        materialTextBackground = null;

        G.objectDestroyImmediate(textureTextBackground);
        textureTextBackground = null;
        //
        //---------------------------------------------------
        //
        shader = null;
        shaderTextBackground = null;
        //
        //---------------------------------------------------
        //
        m_characterRects = null;
        m_availableCharacters = string.Empty;
        m_dictionaryOfAvailableCharacters.Clear();
        //
        //---------------------------------------------------
        //
        m_numCharacterRects = 0;
        spaceWidth = 0;
        m_lineDistance = 0;
        m_textureSize = 0;
    }


    /// <summary>
    /// Measures one line in pixels. Width sums glyph widths, counting spaceWidth for spaces, code 1
    /// and unknown characters. Height is the tallest glyph rectangle, not m_lineDistance, so a line
    /// of only spaces has zero height. Both values are scaled by m_fontSize and truncated; for
    /// example glyphs 10 and 12 wide plus one 5-pixel space give width 27.
    /// </summary>
    public Point GetTextSize (string text)
    {
        //
        //---------------------------------------------------
        //
        if (text.Length == 0) {
            return new Point(0, 0);
        }
        
        int w = 0;
        int h = 0; 

        for (int c = 0; c < text.Length; c++) { 
            if (text[c] == ' ' || text[c] == 1) {
                w += spaceWidth;
            }
            else {
                char character = text[c];

                int chIndex = -1;
                bool chFound = m_dictionaryOfAvailableCharacters.TryGetValue(character, out chIndex);
                    
                if( chFound == false ) { 
                    w += spaceWidth;
                }
                else { 
                    w += m_characterRects[chIndex].width;

                    if (m_characterRects[chIndex].height > h) { 
                        h = m_characterRects[chIndex].height;
                    }
                }
            }
        }


        return new Point((int)(w * m_fontSize), (int)(h * m_fontSize));
    }


    /// <summary>
    /// Wraps one string and its position in single-element arrays and draws them with no background
    /// label.
    /// </summary>
    public void DrawText (string text, int x, int y, Color color, float opacity = 1.0f)
    {
        //
        //---------------------------------------------------
        //
        string[] lines = new string[1];
        lines[0] = text;

        Point[] positions = new Point[1];
        positions[0] = new Point(x, y);

        DrawText(color, ref lines, ref positions, 0, 0, 0, 0, opacity);
    }


	/// <summary>
	/// Draws several lines, each from its own pixel position, into one mesh. Pixels map to -1..1, x
	/// is further scaled by screenRatio, and y is negated so larger pixel y moves down. positions
	/// needs at least as many entries as lines.
	/// </summary>
	public void DrawText (Color color, ref string[] lines, ref Point[] positions, int xLabel, int xLabelLength, int yLabel, int yLabelLength, float opacity = 1.0f)
    {
        // Without a game reference there is no screen area to map pixels against, so nothing is
        // drawn.
        if(G.gameReference == null) { 
            return;
        }

		float screenRatio = G.gameReference.screenRatio;
		float refWidth = G.gameReference.screenArea.width;
		float refHeight = G.gameReference.screenArea.height;
        //
        //---------------------------------------------------
        //
        float height = (m_lineDistance * m_fontSize) / refHeight * 2.0f;
		float space = (spaceWidth * m_fontSize) / refWidth * 2.0f * screenRatio; 
        //
        //---------------------------------------------------
        //
        int numberOfCharacters = 0;

        // Counts every character except spaces and code 1 to size the buffers. Unknown characters
        // are counted too; their slots stay zero, so those triangles all use vertex 0 and cover no
        // area.
        for (int l = 0; l < lines.Length; l++) {
            for (int c = 0; c < lines[l].Length; c++) { 
                if (lines[l][c] != ' ' && lines[l][c] != 1) {
                    numberOfCharacters++;
                }
            }
        }


        // With nothing to draw, the mesh is not cleared and numMesh is not flipped.
        if (numberOfCharacters == 0) {
            return;
        }
        //
        //---------------------------------------------------
        //
        meshes[numMesh].Clear(false);
        backgroundOfText.Clear(false);
        //
        //---------------------------------------------------
        //
        if (xLabelLength > 0 && yLabelLength > 0) {
            float x = ((xLabel / refWidth) * 2.0f - 1.0f) * screenRatio;
            float y = ((yLabel / refHeight) * 2.0f - 1.0f);
            float width = (xLabelLength / refWidth) * 2.0f;
            float height2 = (yLabelLength / refHeight) * 2.0f;
            width *= screenRatio;
            //
            //---------------------------------------------------
            //
            int numVertices = 4;
            int numTriangles = 2;
            //
            //---------------------------------------------------
            //
            Vector3[] vertices = new Vector3[numVertices];

            for (int v = 0; v < vertices.GetLength(0); v++) {
                vertices[v].z = 0;
            }


            Vector2[] uv = new Vector2[numVertices];
            int[] triangles = new int[numTriangles * 3];
            //
            //---------------------------------------------------
            //
            uv[0].x = 0.0f;
            uv[0].y = 0.0f;
            uv[1].x = 1.0f;
            uv[1].y = 0.0f;
            uv[2].x = 1.0f;
            uv[2].y = 1.0f;
            uv[3].x = 0.0f;
            uv[3].y = 1.0f;
            //
            //---------------------------------------------------
            //
            for (int i = 0; i < numTriangles; i++) {
                // With two triangles, i=0 gives ii=0 and jj=0, so indices 0,1,2. i=1 gives ii=2
                // and jj=3, so 2,3,4%4=0. The quad splits into 0-1-2 and 2-3-0.
                int ii = i * numTriangles;
                int jj = ii + i;
                int count = (numTriangles * 3) - 2;


                triangles[0 + jj] = (0 + ii) % count;
                triangles[1 + jj] = (1 + ii) % count;
                triangles[2 + jj] = (2 + ii) % count;
            }
            //
            //---------------------------------------------------
            //
            float xx = x;
            float yy = -y;

            vertices[0].x = xx;
            vertices[0].y = yy;
            vertices[1].x = xx + width;
            vertices[1].y = yy;
            vertices[2].x = xx + width;
            vertices[2].y = yy - height2;
            vertices[3].x = xx;
            vertices[3].y = yy - height2;
            //
            //---------------------------------------------------
            //
            backgroundOfText.vertices = vertices;
            backgroundOfText.uv = uv;
            backgroundOfText.triangles = triangles;
            //
            //---------------------------------------------------
            //
            G.graphicDevice.DrawMesh(backgroundOfText, materialTextBackground);
        }

        //
        //---------------------------------------------------
        //
        vertices = new Vector3[numberOfCharacters * 4];
        uv = new Vector2[numberOfCharacters * 4];
        triangles = new int[numberOfCharacters * 6];
        //
        //---------------------------------------------------
        //
        int o = 0;
        int n = 0;

        for (; o < lines.Length; o++) {
            // x=0 maps to -screenRatio and x=refWidth to +screenRatio. y=0 maps to -1, and because
            // vertices use -y, that point lands at the top.
            float x = ((positions[o].x / refWidth) * 2.0f - 1.0f) * screenRatio;
            float y = ((positions[o].y / refHeight) * 2.0f - 1.0f);

            for (int c = 0; c < lines[o].Length; c++) {
                if (lines[o][c] == ' ' || lines[o][c] == 1) {
                    x += space;
                    continue;
                }
                
                // n counts placed glyphs only, so index offsets stay contiguous across spaces and
                // unknown characters.
                int indexVertices = n * 4;
                int indexTriangles = n * 6;


                char character = lines[o][c];

                int chIndex = -1;
                bool chFound = m_dictionaryOfAvailableCharacters.TryGetValue(character, out chIndex);
                    
                if( chFound == false ) { 
                    x += space;
					continue;
                }



                // A 16-pixel glyph on a 1280-wide area is 16/1280*2 = 0.025 before the screenRatio
                // factor.
                float w = (m_characterRects[chIndex].width * m_fontSize) / refWidth * 2.0f;


                w *= screenRatio;
                //
                //---------------------------------------------------
                //
                vertices[indexVertices + 0].z = 0.0f;
                vertices[indexVertices + 1].z = 0.0f;
                vertices[indexVertices + 2].z = 0.0f;
                vertices[indexVertices + 3].z = 0.0f;
                //
                //---------------------------------------------------
                //
                vertices[indexVertices + 0].x = x;
                vertices[indexVertices + 0].y = -y;
                vertices[indexVertices + 1].x = x + w;
                vertices[indexVertices + 1].y = -y;
                vertices[indexVertices + 2].x = x + w;
                vertices[indexVertices + 2].y = -(y + height);
                vertices[indexVertices + 3].x = x;
                vertices[indexVertices + 3].y = -(y + height);
                //
                //---------------------------------------------------
                //
                uv[indexVertices + 0].x = m_characterRects[chIndex].x / (float)m_textureSize;
                uv[indexVertices + 0].y = 1.0f - (m_characterRects[chIndex].y / (float)m_textureSize);
                uv[indexVertices + 1].x = m_characterRects[chIndex].Right() / (float)m_textureSize;
                uv[indexVertices + 1].y = 1.0f - (m_characterRects[chIndex].y / (float)m_textureSize);
                uv[indexVertices + 2].x = m_characterRects[chIndex].Right() / (float)m_textureSize;
                uv[indexVertices + 2].y = 1.0f - (m_characterRects[chIndex].Bottom() / (float)m_textureSize);
                uv[indexVertices + 3].x = m_characterRects[chIndex].x / (float)m_textureSize;
                uv[indexVertices + 3].y = 1.0f - (m_characterRects[chIndex].Bottom() / (float)m_textureSize);
                //
                //---------------------------------------------------
                //
                triangles[indexTriangles + 0] = indexVertices;
                triangles[indexTriangles + 1] = indexVertices + 1;
                triangles[indexTriangles + 2] = indexVertices + 2;
                triangles[indexTriangles + 3] = indexVertices + 2;
                triangles[indexTriangles + 4] = indexVertices + 3;
                triangles[indexTriangles + 5] = indexVertices;
                //
                //---------------------------------------------------
                //
                x += w;
                n++;
            }
        }
        //
        //---------------------------------------------------
        //
        meshes[numMesh].vertices = vertices;
        meshes[numMesh].uv = uv;
        meshes[numMesh].triangles = triangles;
        //
        //---------------------------------------------------
        //
        material.color = new Color(color.r, color.g, color.b, opacity);

        if (meshes[numMesh] != null) {
            G.graphicDevice.DrawMesh(meshes[numMesh], material);
        }
        //
        //---------------------------------------------------
        //
        numMesh = 1 - numMesh;
    }

    /// <summary>
    /// Wraps text to maxRowWidth, then draws each line centred horizontally, moving y down by each
    /// line rectangle's height.
    /// </summary>
    public void DrawSubtitle (string text, Color color, int maxRowWidth, int vertMargin, bool isBottom = true)
    {
        //
        //---------------------------------------------------
        //
        List<string> sentences = new List<string>();
        List<int> sentenceWidth = new List<int>();
        List<Rectangle> lineRects = new List<Rectangle>();
        List<Point> positions = new List<Point>();
        //
        //---------------------------------------------------
        //
        G.SplitTextIntoLines(sentences, sentenceWidth, lineRects, positions, text, this, maxRowWidth);
        //
        //---------------------------------------------------
        //
        if (isBottom) {
            // For bottom placement, all line heights are subtracted first so the block ends
            // vertMargin above the bottom. With height 720, margin 20 and two 30-pixel lines,
            // drawing starts at y=640.
            int yy = G.gameReference.screenArea.height - vertMargin;

            for (int i = 0; i < sentences.Count; i++) {
                yy -= lineRects[i].height;
            }

            for (int i = 0; i < sentences.Count; i++) {
                int xx = (G.gameReference.screenArea.width / 2) - (lineRects[i].width / 2);

                DrawText(sentences[i], xx, yy, color, 1.0f);

                yy += lineRects[i].height;
            }
        }
        else {   
            // Top placement starts at vertMargin and stacks lines downward.
            int yy = vertMargin;

            for(int i = 0; i < sentences.Count; i++)  { 
                int xx = (G.gameReference.screenArea.width / 2) - (lineRects[i].width / 2);
                
                DrawText(sentences[i], xx, yy, color, 1.0f);
                
                yy += lineRects[i].height;
            }
        }
    }
}
