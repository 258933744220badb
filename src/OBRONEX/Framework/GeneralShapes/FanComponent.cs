/*
 * Builds a flat fan-shaped mesh with unit radius on the XZ plane, opening around the +Z axis, for
 * a given angle in degrees, and hands it out through getRoot. The constructor does all the work:
 * it loads the material, places one rim vertex per degree plus a center vertex, sets the UVs and
 * builds one triangle per degree.
 */
using System.Collections.Generic;
using UnityEngine;

namespace  OBRONEX.Framework.GeneralShapes
{
	/// <summary>
	/// Fan component. 扇形构建组件
	///
	/// 使用方法：
	/// 执行构造方法，传入制定的扇形角度数，然后通过 getRoot 获取构建好的扇形节点。
	/// </summary>
	public class FanComponent
	{
		//描绘扇形的材质资源路径
		private const string MAT_PATH = "material/range_attack";
		//构成扇形的节点
		private GameObject 	root;
		//顶点坐标集合
		private Vector3[] vertices;
		//扇形的边分段数
		private int totalPonits;
		//描绘扇形的材质
		private Material mat;

		/// <summary>
		/// Initializes a new instance of the <see cref="FanComponent"/> class.
		/// </summary>
		/// <param name="angle">Angle.</param>
		public FanComponent(int angle)
		{
			mat = (Resources.Load (MAT_PATH)) as Material;
			root = new GameObject ();
			root.AddComponent<MeshFilter> ();
			root.AddComponent<MeshRenderer> ();

			// One rim vertex per degree from 0 to angle, plus the center. For example, angle 60
			// gives 61 rim vertices at indices 0..60 and the center at 61.
			totalPonits = angle+2;
			vertices = new Vector3[totalPonits];

			if(root != null)
			{
				MeshFilter meshFilter =  root.GetComponent<MeshFilter>();
				Mesh mesh = meshFilter.mesh;
				mesh.Clear ();

				root.renderer.sharedMaterial  = mat;
				int j = 0;
				//计算扇形顶点
				for (int i = -angle/2+90; i <=angle/2+90; i++) {
					// Degrees are converted to radians; for angle 60 the loop runs i = 60..120,
					// centred on 90, which points along +Z.
					Vector3 vector3 = new Vector3(Mathf.Cos(i*Mathf.PI/180),0,Mathf.Sin(i*Mathf.PI/180));
					vertices[j] = vector3;
					j++;
				}
				//计算顶点对应的UV
				Vector2[] uv = new Vector2[totalPonits];
				//设置中心点UV
				uv[angle+1] = new Vector2(0,0);
				//设置边缘UV
				for (int i = 0; i <= angle; i++) {
					uv[i] = new Vector2(0.1f,1);
				}
				//解决360度闭合处材质接缝问题
				if(angle!=360)
				{
					uv[0] = new Vector2(0,1);
					uv[angle] = new Vector2(0,1);
				}
				//设置中心点顶点
				vertices[angle+1] = new Vector3(0,0,0);
				mesh.vertices = vertices;
				mesh.uv = uv;
				//计算索引
				List<int> trangles = new List<int>();
				// Each triangle joins two neighbouring rim vertices with the center, giving angle
				// triangles in all.
				for (int i = 0; i < angle; i++) {
					trangles.Add(i);
					trangles.Add(totalPonits-1);
					trangles.Add(i+1);
				}
				mesh.triangles = trangles.ToArray();
				//开启法线计算
				mesh.RecalculateNormals();

				meshFilter.mesh = mesh;
			}
		}

		public GameObject getRoot()
		{
			return root;
		}
	}
}
