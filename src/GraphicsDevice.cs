/*
 * Draws textured quads in Unity with one shared four-vertex mesh whose transform and UVs are set
 * before each draw. A transform method first maps a rectangle onto quadTransform, SetUVs can
 * narrow sampling to a sub-rectangle of the texture, and DrawMaterial renders the mesh through the
 * material's passes with that transform. PresentFrame copies the previous render target to the
 * screen and fills any side bars with black.
 */
using UnityEngine;

public class GraphicsDevice
{
	/// <summary>
	/// Unit square with its top-left corner at the origin, spanning x 0..1 and y 0..-1, so scaling
	/// by (w, h) and translating to a position puts the rectangle's top-left corner at that
	/// position.
	/// </summary>
	public Vector3[] vertices;
	public Vector2[] uvs;
	/// <summary>
	/// Scratch array filled by SetUVs, so the default uvs stay intact for ResetUVs.
	/// </summary>
	public Vector2[] tempUVs;
	public int[] triangles;
	public Mesh mesh;
	/// <summary>
	/// Written by the transform methods and read by DrawMaterial and DrawMaterialPass at draw time.
	/// </summary>
	public Matrix4x4 quadTransform;

	public void ResetTransform()
	{
		// Translating to (-1, 1) and scaling by 2 makes the unit quad span -1..1 on both axes.
		quadTransform.SetTRS(new Vector3(-1, 1, 0), Quaternion.identity, new Vector3(2, 2, 1));
	}

	public void SetScreenTransform(Rectangle rc)
	{
		// The view is 2 units tall and 2 * viewRatio units wide, so only the width is scaled by
		// viewRatio; a rectangle half the screen wide with viewRatio 16/9 gives w = 0.5 * 1.78 * 2
		// ≈ 1.78.
		float w = (rc.width / (float)G.screenView.width) * G.viewRatio * 2;
		float h = (rc.height / (float)G.screenView.height) * 2;

		Vector3 position = new Vector3(rc.x, rc.y, 0);
		position = Camera.main.ScreenToWorldPoint(position);

		quadTransform.SetTRS(new Vector3(position.x, -position.y, 0), Quaternion.identity, new Vector3(w, h, 1));
	}

	public void SetTransform(Rectangle rc)
	{
		float screenWidth;
		float screenHeight;
		float w;
		float h;
		Vector3 position;

		// Without a game reference, a 1920x1080 screen area is assumed.
		if (G.gameReference == null)
		{
			screenWidth = 1920;
			screenHeight = 1080;
		}
		else
		{
			screenWidth = G.gameReference.screenArea.width;
			screenHeight = G.gameReference.screenArea.height;
		}

		w = (rc.width / screenWidth) * G.viewRatio * 2;
		h = (rc.height / screenHeight) * 2;

		position = new Vector3();
		// Maps pixels to view units with y pointing up; in a 1920x1080 area, rc.x 960 gives x 0
		// (centre) and rc.y 0 gives y 1 (top edge).
		position.x = (rc.x / screenWidth * 2f - 1f) * G.viewRatio;
		position.y = -rc.y / screenHeight * 2f + 1f;
		position.z = 0;

		quadTransform.SetTRS(position, Quaternion.identity, new Vector3(w, h, 1));
	}

	public void SetTransformInTenths(Rectangle rc)
	{
		// Same mapping as SetTransform, but the rectangle is in tenths of screen-area units, so
		// rc.x 9600 lands where SetTransform puts 960.
		float w = (rc.width / 10f / G.gameReference.screenArea.width) * G.viewRatio * 2;
		float h = (rc.height / 10f / G.gameReference.screenArea.height) * 2;

		Vector3 position = new Vector3();
		position.x = (rc.x / 10f / G.gameReference.screenArea.width * 2f - 1f) * G.viewRatio;
		position.y = -rc.y / 10f / G.gameReference.screenArea.height * 2f + 1f;
		position.z = 0;

		quadTransform.SetTRS(position, Quaternion.identity, new Vector3(w, h, 1));
	}

	public GraphicsDevice()
	{
		vertices = new Vector3[4];
		vertices[0].x = 0;
		vertices[0].y = 0;
		vertices[0].z = 0;
		vertices[1].x = 1;
		vertices[1].y = 0;
		vertices[1].z = 0;
		vertices[2].x = 1;
		vertices[2].y = -1;
		vertices[2].z = 0;
		vertices[3].x = 0;
		vertices[3].y = -1;
		vertices[3].z = 0;

		uvs = new Vector2[4];
		uvs[0].x = 0;
		uvs[0].y = 1;
		uvs[1].x = 1;
		uvs[1].y = 1;
		uvs[2].x = 1;
		uvs[2].y = 0;
		uvs[3].x = 0;
		uvs[3].y = 0;

		tempUVs = new Vector2[4];

		// Two triangles, 0-1-2 and 2-3-0, cover the square.
		triangles = new int[6];
		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;

		triangles[3] = 2;
		triangles[4] = 3;
		triangles[5] = 0;

		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	}

	public void SetUVs(Rectangle rc, int width, int height, bool rotated = false, bool flipped = false)
	{
		// Converts the pixel rectangle to 0..1 UVs with v flipped; in a 256x256 texture, a rect at
		// (64, 0) sized 64x64 gives u 0.25..0.5 and v 1..0.75.
		float u = rc.x / (float)width;
		float v = 1f - rc.y / (float)height;
		float u2 = rc.Right() / (float)width;
		float v2 = 1f - rc.Bottom() / (float)height;

		// The rotated and flipped flags only change which region corner each quad vertex samples,
		// starting from vertex 0 at the top-left and going clockwise.
		if (rotated)
		{
			if (flipped)
			{
				tempUVs[0].Set(u2, v2);
				tempUVs[1].Set(u2, v);
				tempUVs[2].Set(u, v);
				tempUVs[3].Set(u, v2);
			}
			else
			{
				tempUVs[0].Set(u2, v);
				tempUVs[1].Set(u2, v2);
				tempUVs[2].Set(u, v2);
				tempUVs[3].Set(u, v);
			}
		}
		else if (flipped)
		{
			tempUVs[0].Set(u2, v);
			tempUVs[1].Set(u, v);
			tempUVs[2].Set(u, v2);
			tempUVs[3].Set(u2, v2);
		}
		else
		{
			tempUVs[0].Set(u, v);
			tempUVs[1].Set(u2, v);
			tempUVs[2].Set(u2, v2);
			tempUVs[3].Set(u, v2);
		}

		mesh.uv = tempUVs;
	}

	public void ResetUVs()
	{
		mesh.uv = uvs;
	}

	public void PresentFrame()
	{
		SetScreenTransform(G.viewportRect);

		// Switches to previousRenderTarget, then draws the old target's contents opaquely over the
		// viewport; mainTexture is cleared before the old target is released.
		RenderTexture old = G.SetNewRenderTarget(G.gameReference.previousRenderTarget);
		G.ClearBlack();

		G.m_materialOpaque.mainTexture = old;
		DrawMaterial(G.m_materialOpaque);
		G.m_materialOpaque.mainTexture = null;
		G.ReleaseRenderTarget(old);

		if (G.viewportRect.x > 0)
		{
			// An odd leftover gives the right bar the extra pixel: 481 spare pixels give left 240
			// and right 241.
			int extra = G.screenView.width - G.viewportRect.width;
			int left = extra / 2;
			int right = extra / 2 + extra % 2;

			SetScreenTransform(new Rectangle(0, 0, left, G.screenView.height));
			DrawMaterial(G.m_materialOpaqueBlack);
			SetScreenTransform(new Rectangle(G.screenView.width - right, 0, right, G.screenView.height));
			DrawMaterial(G.m_materialOpaqueBlack);
		}
	}

	public void DrawFullScreen(Texture texture, Effect fx)
	{
		SetTransform(G.gameReference.screenArea);

		// bind texture
		fx.Draw(texture, G.gameReference.screenArea, false);
	}

	public void DrawSprite(Material material, Rectangle rc, float opacity = 1f)
	{
		SetTransform(rc);

		// bind texture
		DrawMaterial(material, opacity);
	}

	public void DrawSprite(Texture2D texture, Effect fx, Rectangle rc)
	{
		SetTransform(rc);

		// bind texture
		fx.Draw(texture, rc, true);
	}

	public void DrawSprite(Frame frame, Rectangle rc, float opacity = 1)
	{
		// Frame rectangles are in tenths; the UVs are reset afterwards so later draws sample the
		// whole texture again.
		SetTransformInTenths(rc);

		SetUVs(frame.m_source, frame.m_sprite.textureWidth, frame.m_sprite.textureHeight, frame.m_rotated, frame.m_flipped);

		// bind texture
		DrawMaterial(frame.m_sprite.spriteMaterial, opacity);

		ResetUVs();
	}

	public void DrawSprite(BackgroundSprite sprite, Rectangle rc, Effect fx)
	{
		// Zero tile rows means the background is a single sprite at sprites[0].
		if (sprite.tileRows == 0)
		{
			if (fx == null)
				DrawSprite(sprite.sprites[0].spriteMaterial, rc);
			else
				DrawSprite(sprite.sprites[0].texture2D, fx, rc);
		}
		else
		{
			// Each tile covers 1024 source pixels scaled to rc, multiplying before dividing to
			// keep integer precision; rc.width 1920 with sprite.width 3840 gives w = 512.
			int w = (1024 * rc.width);
			int h = (1024 * rc.height);

			// scale down
			w = w / sprite.width;
			h = h / sprite.height;

			for (int y = 0; y < (sprite.tileRows); ++y)
			{
				for (int x = 0; x < (sprite.tileColumns); ++x)
				{
					// Tiles are stored row-major.
					int index = (y * (sprite.tileColumns) + x);

					Rectangle newRc = new Rectangle(rc.x + x * w, rc.y + y * h, w, h);
					SetTransform(newRc);

					if (fx == null)
						DrawMaterial(sprite.sprites[index].spriteMaterial);
					else
						fx.Draw(sprite.sprites[index].texture2D, newRc, true);
				}
			}
		}
	}

	public void DrawMaterial(Material material, float opacity = 1)
	{
		if (material != null)
		{
			// With isShaderAlphaPost only alpha is set, otherwise all four channels are scaled
			// together; the colour goes back to white after drawing, and both steps are skipped
			// when opacity is exactly 1.
			if (opacity != 1)
			{
				if (G.gameReference.isShaderAlphaPost)
					material.color = new Color(1, 1, 1, opacity);
				else
					material.color = new Color(opacity, opacity, opacity, opacity);
			}

			// Draws the mesh once for each pass that SetPass accepts.
			for (int i = 0; i < material.passCount; i++)
			{
				if (material.SetPass(i))
				{
					Graphics.DrawMeshNow(mesh, quadTransform);
				}
			}

			// reset
			if (opacity != 1)
				material.color = new Color(1, 1, 1, 1);
		}
	}

	public void DrawMaterialPass(Material material, int pass, float opacity = 1)
	{
		if (material != null)
		{
			if (opacity != 1)
			{
				if (G.gameReference.isShaderAlphaPost)
					material.color = new Color(1, 1, 1, opacity);
				else
					material.color = new Color(opacity, opacity, opacity, opacity);
			}

			if (material.SetPass(pass))
			{
				Graphics.DrawMeshNow(mesh, quadTransform);
			}

			// reset
			if (opacity != 1)
				material.color = new Color(1, 1, 1, 1);
		}
	}

	public void DrawMesh(Mesh mesh, Material material)
	{
		// Draws a caller-supplied mesh with the identity matrix, ignoring quadTransform.
		for (int i = 0; i < material.passCount; i++)
		{
			if (material.SetPass(i))
				Graphics.DrawMeshNow(mesh, Matrix4x4.identity);
		}
	}
}
