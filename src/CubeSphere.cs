/*
 * Builds a radius-0.5 cube-sphere starting mesh of six quads, each mapped to its own tile in a
 * 3-by-2 padded texture atlas. CreateMesh first sizes the atlas and creates the texturer, then
 * places the eight cube corners on the sphere. It adds 24 vertices, four per face, so each face
 * gets its own UVs even where positions coincide, and two triangles per face. It calls UpdateMesh
 * once both lists are filled. The layout fields are assigned only inside CreateMesh, so they hold
 * meaningful values only after it has run.
 */
using UnityEngine;

public class CubeSphere : SphereMesh
{
	/// <summary>
	/// Texels of border around each tile: one Padding at the atlas edges and two between
	/// neighbouring tiles. CreateMesh fixes it at 8.
	/// </summary>
	public int Padding;
	/// <summary>
	/// Side length in texels of one square face tile, taken from the textureWidth argument.
	/// </summary>
	public int SideTextureResolution;
	/// <summary>
	/// Half the atlas width, with each term halved by integer division; a side of 256 and Padding 8
	/// give 384 + 24 = 408.
	/// </summary>
	public int HalfTextureWidth; 
	/// <summary>
	/// Half the atlas height, built from the tile side like the height itself; a side of 256 gives
	/// 256 + 16 = 272.
	/// </summary>
	public int HalfTextureHeight;

	public override void CreateMesh(int textureWidth, int textureHeight)
	{
		Padding = 8;
		SideTextureResolution = textureWidth;
        // Atlas width is three tiles plus six paddings (two outer edges and two double gaps); a
        // side of 256 gives 768 + 48 = 816.
        this.textureWidth = textureWidth * 3 + 6 * Padding;
        // Atlas height is two tiles plus four paddings, sized from the tile side; a side of 256
        // gives 512 + 32 = 544.
        this.textureHeight = textureWidth * 2 + 4 * Padding;
		
		HalfTextureWidth = 3 * textureWidth / 2 + 6 * Padding / 2;
		HalfTextureHeight = 2 * textureWidth / 2 + 4 * Padding / 2;
		
		// Created after the atlas dimensions are assigned and before any vertices are added.
		texturer = new CubeSphereTexturer (this);

		Vector3[] p = new Vector3[8];
		
		// Cube corners are normalised onto the unit sphere and then halved, so every corner lies
		// 0.5 from the origin; (1,1,1) becomes about (0.289, 0.289, 0.289).
		p[0] = new Vector3 (-1, -1, -1).normalized * 0.5f;
		p[1] = new Vector3 (-1,  1, -1).normalized * 0.5f;
		p[2] = new Vector3 ( 1,  1, -1).normalized * 0.5f;
		p[3] = new Vector3 ( 1, -1, -1).normalized * 0.5f;
		p[4] = new Vector3 ( 1, -1,  1).normalized * 0.5f;
		p[5] = new Vector3 (-1, -1,  1).normalized * 0.5f;
		p[6] = new Vector3 (-1,  1,  1).normalized * 0.5f;
		p[7] = new Vector3 ( 1,  1,  1).normalized * 0.5f;

		// Half a texel in UV units. UVs are pulled inward by this amount so sampling at a tile
		// edge stays inside the tile, e.g. 0.5 / 815 ≈ 0.00061 for an 816-wide atlas.
		float width		= 0.5f / (this.textureWidth-1);
		float height	= 0.5f / (this.textureHeight-1);

		// Tile column edges in U. Column 0 spans Padding to side+Padding, column 1 spans
		// side+3·Padding to 2·side+3·Padding, and column 2 spans 2·side+5·Padding to
		// 3·side+5·Padding, leaving 2·Padding between tiles; with side 256, p01u = 264 / 816 ≈
		// 0.324.
		float p00u = (float)(Padding+0) / (float)(this.textureWidth-1);
		float p01u = (float)(textureWidth+Padding) / (float)this.textureWidth;
		float p02u = (float)(textureWidth+3*Padding) / (float)this.textureWidth;
		float p03u = (float)(2*textureWidth+3*Padding) / (float)this.textureWidth;
		float p04u = (float)(2*textureWidth+5*Padding) / (float)this.textureWidth;
		float p05u = (float)(3*textureWidth+5*Padding) / (float)this.textureWidth;

		// Tile row edges in V use the same spacing: row 0 starts at Padding and row 1 at
		// side+3·Padding.
		float p00v = (float)(Padding+0) / (float)(this.textureHeight-1);
		float p01v = (float)(textureWidth+Padding) / (float)this.textureHeight;
		float p02v = (float)(textureWidth+3*Padding) / (float)this.textureHeight;
		float p03v = (float)(2*textureWidth+3*Padding) / (float)this.textureHeight;
		
		// Each face takes four consecutive vertices ordered around its quad, and the index passed
		// to Vertex matches its list position. Low UV edges add the half texel and high edges
		// subtract it. Vertices 0–3 form the +z face, in the upper tile row, left column.
		Vertex v = new Vertex (this, 0); // 0
		
		v.Position = p [4];
		// The normal is the radial direction from the centre, so shading is smooth across the
		// sphere rather than flat per face.
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p00u + width, p02v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 1); // 1
		
		v.Position = p [7];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p00u + width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 2); // 2
		
		v.Position = p [6];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p01u - width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 3); // 3
		
		v.Position = p [5];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p01u - width, p02v + height);
		
		this.vertices.Add (v);
		
		// Vertices 4–7 form the −x face, in the upper row, middle column.
		v = new Vertex (this, 4); // 4
		
		v.Position = p [0];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p02u + width, p02v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 5); // 5
		
		v.Position = p [5];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p02u + width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 6); // 6
		
		v.Position = p [6];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p03u - width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 7); // 7
		
		v.Position = p [1];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p03u - width, p02v + height);
		
		this.vertices.Add (v);
		
		// Vertices 8–11 form the −y face, in the upper row, right column.
		v = new Vertex (this, 8); // 8
		
		v.Position = p [3];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p04u + width, p02v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 9); // 9
		
		v.Position = p [4];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p04u + width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 10); // 10
		
		v.Position = p [5];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p05u - width, p03v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 11); // 11
		
		v.Position = p [0];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p05u - width, p02v + height);
		
		this.vertices.Add (v);
		
		// Vertices 12–15 form the +x face, in the lower row, left column.
		v = new Vertex (this, 12); // 12
		
		v.Position = p [2];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p00u + width, p00v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 13); // 13
		
		v.Position = p [7];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p00u + width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 14); // 14
		
		v.Position = p [4];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p01u - width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 15); // 15
		
		v.Position = p [3];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p01u - width, p00v + height);
		
		this.vertices.Add (v);
		
		// Vertices 16–19 form the −z face, in the lower row, middle column.
		v = new Vertex (this, 16); // 16
		
		v.Position = p [2];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p02u + width, p00v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 17); // 17
		
		v.Position = p [3];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p02u + width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 18); // 18
		
		v.Position = p [0];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p03u - width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 19); // 19
		
		v.Position = p [1];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p03u - width, p00v + height);
		
		this.vertices.Add (v);
		
		// Vertices 20–23 form the +y face, in the lower row, right column.
		v = new Vertex (this, 20); // 20
		
		v.Position = p [7];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p04u + width, p00v + height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 21); // 21
		
		v.Position = p [2];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p04u + width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 22); // 22
		
		v.Position = p [1];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p05u - width, p01v - height);
		
		this.vertices.Add (v);
		
		v = new Vertex (this, 23); // 23
		
		v.Position = p [6];
		v.Normal = v.Position.normalized;
		v.UV = new Vector2 (p05u - width, p00v + height);
		
		this.vertices.Add (v);

		// Each quad a,b,c,d becomes triangles (a,b,d) and (c,d,b), split along the b–d diagonal,
		// with both triangles keeping the quad's winding.
		this.faces.Add(new TriangleIndices(this, 0, 1, 3));
		this.faces.Add(new TriangleIndices(this, 2, 3, 1));
		
		this.faces.Add(new TriangleIndices(this, 4, 5, 7));
		this.faces.Add(new TriangleIndices(this, 6, 7, 5));
		
		this.faces.Add(new TriangleIndices(this, 8, 9, 11));
		this.faces.Add(new TriangleIndices(this, 10, 11, 9));
		
		this.faces.Add(new TriangleIndices(this, 12, 13, 15));
		this.faces.Add(new TriangleIndices(this, 14, 15, 13));
		
		this.faces.Add(new TriangleIndices(this, 16, 17, 19));
		this.faces.Add(new TriangleIndices(this, 18, 19, 17));
		
		this.faces.Add(new TriangleIndices(this, 20, 21, 23));
		this.faces.Add(new TriangleIndices(this, 22, 23, 21));
		
		// Called once, after every vertex and face has been added.
		this.UpdateMesh ();
	}
}
