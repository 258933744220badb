/*
 * Builds a flat rectangle mesh on the XZ plane with the range_attack material, centred on x and
 * reaching from z = 0 to z = height. The mesh is a 3×3 vertex grid cut into eight triangles, and
 * GetRoot returns the new GameObject so the caller can place and orient it.
 */
using UnityEngine;
using System.Collections.Generic;
namespace OBRONEX.Framework.GeneralShapes
{
	public class DirectionalRectComponent
	{
		private const string MAT_PATH = "material/range_attack";
		private GameObject root;
		private Vector3[] vertices;
		private int totalPonits;

		private Material mat;

		public DirectionalRectComponent(float width,float height)
		{
			mat = Resources.Load(MAT_PATH) as Material;
			root = new GameObject();
			root.AddComponent<MeshFilter>();
			root.AddComponent<MeshRenderer>();
			// Three columns by three rows of vertices.
			totalPonits = 9;
			vertices = new Vector3[totalPonits];
			if(root != null){
				MeshFilter mf = root.GetComponent<MeshFilter>();
				Mesh mesh = mf.mesh;
				mesh.Clear();
				root.renderer.sharedMaterial = mat;
				vertices = new Vector3[totalPonits];
				// The columns are at x = −w/2, 0, w/2 and the rows at z = 0, h/2, h; e.g. width 2
				// and height 4 give x −1, 0, 1 and z 0, 2, 4.
				vertices[0] = new Vector3(-width/2,0, 0);
				vertices[1] = new Vector3(0,0, 0);
				vertices[2] = new Vector3(width/2,0, 0);
				vertices[3] = new Vector3(-width/2,0, height/2);
				vertices[4] = new Vector3(0,0, height/2);
				vertices[5] = new Vector3(width/2,0, height/2);
				vertices[6] = new Vector3(-width/2,0, height);
				vertices[7] = new Vector3(0,0, height);
				vertices[8] = new Vector3(width/2,0, height);

				// UVs are set per vertex index, not in index order; the centre column has v = 0 in
				// the first two rows.
				Vector2[] uvs = new Vector2[totalPonits];
				uvs[0] = new Vector2(0.0f,1.0f);
				uvs[1] = new Vector2(0.0f,0.0f);
				uvs[3] = new Vector2(1.0f,1.0f);
				uvs[4] = new Vector2(1.0f,0.0f);
				uvs[2] = new Vector2(0.0f,1.0f);
				uvs[5] = new Vector2(1.0f,1.0f);
				uvs[6] = new Vector2(0.0f,1.0f);
				uvs[7] = new Vector2(1.0f,1.0f);
				uvs[8] = new Vector2(0.0f,1.0f);
				
				
				
				// Each of the four grid cells is split into two triangles meeting at a
				// centre-column vertex; all eight share one winding, so RecalculateNormals points
				// them along +y.
				List<int> triList = new List<int>{
					0,3,1,
					3,4,1,
					5,2,1,
					4,5,1,
					3,6,4,
					6,7,4,
					8,5,4,
					7,8,4
				};
				
				mesh.vertices = vertices;
				mesh.uv = uvs;
				mesh.triangles = triList.ToArray();
				mesh.RecalculateNormals();
				mf.mesh = mesh;
			}
		}

		public GameObject GetRoot(){
			return root;
		}
	}
}
