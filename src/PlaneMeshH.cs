/*
 * Builds an upright grid in the XY plane as arrays and copies them into a Unity Mesh. Apart from
 * the plane, the normal and the tangent, it matches PlaneMesh. Vertex i = x + y * _nVertexX sits
 * at (x, y, 0), and each row goes up one unit. UVs run from 0 to 1 across the grid.
 */
using UnityEngine;

public class PlaneMeshH
{
	public int nTileX = 3;
	public int nTileY = 3;

	protected int _nVertexX;
	protected int _nVertexY;
	protected int _nVertex;
	protected Vector4[] _vertexTangent;
	protected Vector3[] _vertexPosition;
	protected Vector3[] _vertexNormal;
	protected Vector2[] _vertexUVcoords;
	protected int _nIndices;
	protected int[] _indices;

	/// <summary>
	/// Arguments are vertex counts per side: PlaneMeshH(5, 2) gives 4 by 1 tiles, 10 vertices and
	/// 24 indices. Values below 2 leave no tiles.
	/// </summary>
	public PlaneMeshH(int nTilex, int nTiley)
	{
		nTileX = nTilex-1;
		nTileY = nTiley-1;
		Initialize();
	}

	protected void Initialize()
	{
		InitializeVertices();
		InitializeIndices();
	}

	protected void InitializeVertices()
	{
		_nVertexX = nTileX + 1;
		_nVertexY = nTileY + 1;
		_nVertex = _nVertexX * _nVertexY;

		_vertexPosition = new Vector3[_nVertex];
		_vertexUVcoords = new Vector2[_nVertex];
		_vertexNormal = new Vector3[_nVertex];
		_vertexTangent = new Vector4[_nVertex];

		// UV step per tile, for example 0.25 across with 4 tiles.
		Vector2 tileSize = new Vector2( 1.0f / nTileX, 1.0f / nTileY);

		for(int x = 0; x < _nVertexX; x++)
		{
			for(int y = 0; y < _nVertexY; y++)
			{
				int i = x + y * _nVertexX;
				// Rows rise along +Y, so v grows with height.
				_vertexPosition[i] = new Vector3((x * 1), (y * 1), 0.0f);
				_vertexUVcoords[i] = new Vector2(x * tileSize.x, y * tileSize.y);
				// Every normal points along -Z. The tangent runs along +X with w set to -1.
				_vertexNormal[i] = Vector3.back;
				_vertexTangent[i] = new Vector4(1.0f, 0.0f, 0.0f, -1.0f);
			}
		}
	}

	protected void InitializeIndices()
	{
		// Six indices per tile, one pair of triangles.
		_nIndices = nTileX * nTileY * 6;

		_indices = new int[_nIndices];
		int k = 0;

		for(int y = 0; y < nTileY; y++)
		{
			for(int x = 0; x < nTileX; x++)
			{
				int i00 = (x + 0) + (y + 0) * _nVertexX;
				int i10 = (x + 1) + (y + 0) * _nVertexX;
				int i01 = (x + 0) + (y + 1) * _nVertexX;
				int i11 = (x + 1) + (y + 1) * _nVertexX;

				// Same split as PlaneMesh: each tile becomes (i01, i10, i00) and (i01, i11, i10).
				_indices[k++] = i01;
				_indices[k++] = i10;
				_indices[k++] = i00;
				_indices[k++] = i01;
				_indices[k++] = i11;
				_indices[k++] = i10;
			}
		}
	}

	/// <summary>
	/// Triangles are set last so their indices are checked against the vertex array that is already
	/// assigned.
	/// </summary>
	public void ApplyToMesh(Mesh mesh)
	{
		mesh.vertices = _vertexPosition;
		mesh.uv = _vertexUVcoords;
		mesh.normals = _vertexNormal;
		mesh.tangents = _vertexTangent;
		mesh.triangles = _indices;
	}
}
