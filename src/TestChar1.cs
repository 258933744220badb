/*
 * Builds one combined skinned character at start. It loads a source model and groups its skinned
 * meshes by part and variant, parsed from their names. It packs the part textures into one atlas
 * and remaps each mesh's UVs into its atlas cell. The meshes are then merged onto a target model's
 * bones with a single material. Finally it destroys the source, spawns nine copies in a grid and
 * plays the run animation on the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Testchar1 : MonoBehaviour
{

	Transform source;
	Transform target;

	/// <summary>
	/// Maps part name, then variant, to renderers; a renderer named "female1_body-1" goes under
	/// "body", then "1".
	/// </summary>
	Dictionary<string, Dictionary<string,List<SkinnedMeshRenderer>>>  data = new Dictionary<string, Dictionary<string,List<SkinnedMeshRenderer>>>();  

	string[] body_parts = new string[]{"head","hair","body","shoulder","hand","Belt","arm","weapon"};
	/// <summary>
	/// Variant used for each entry of body_parts, matched by position.
	/// </summary>
	string[] partsIndex = new string[]{"1","1","1","1","1","1","1","1" };
	// Use this for initialization
	void Start ()
	{
		//create female1

        GameObject femaleObj = Instantiate(Resources.Load("heroModel/female1")) as GameObject;
		// Kept inactive; only its meshes and bone names are used.
		femaleObj.SetActive (false);
        source = femaleObj.transform;

        GameObject female2Obj = Instantiate(Resources.Load("heroModel/female1_target")) as GameObject;

		target = female2Obj.transform;


		SkinnedMeshRenderer[] sms = source.GetComponentsInChildren<SkinnedMeshRenderer> (true);

		foreach (SkinnedMeshRenderer sm in sms) {
			string[] names = sm.name.Split(new char[]{'_'});
			// Only renderers whose name prefix is "female1" are grouped.
			if(names[0] == "female1")
			{
				string[] info = names[1].Split(new char[]{'-'});

					if(!data.ContainsKey(info [0]))
						{
							data.Add(info[0],new Dictionary<string, List<SkinnedMeshRenderer>>());
						}
						if(!data[info[0]].ContainsKey(info[1]))
						{
							data[info[0]].Add(info[1],new List<SkinnedMeshRenderer>());
						}

						data[info[0]][info[1]].Add(sm);
					
			}
			
		}

		//create combine

		SkinnedMeshRenderer skin = target.gameObject.AddComponent<SkinnedMeshRenderer> ();
		// Every transform under the target, searched by name to map source bones onto target
		// bones.
		Transform[] bones = target.GetComponentsInChildren<Transform> ();

		List<CombineInstance> combineInstance = new List<CombineInstance>();
		List<Material> materials = new List<Material>();
		List<Transform> blendBones = new List<Transform>();
		
		string[] texNames = new string[]{	"female1_head-1_texture1",
											"female1_hair-1_texture1",
											"female1_body-1_texture1",
											"female1_shoulder-1_texture1",
											"female1_hand-1_texture1",
											"female1_belt-1_texture1",
											"female1_arm-1_texture1",
											"female1_weapon-1_texture1"
											};
		List<Texture2D> texs = new List<Texture2D>();

		foreach(string texName in texNames)
		{
			Texture2D tex = Resources.Load("heroModel/textures/" + texName) as Texture2D;
			// rect below is indexed by body-part position, so this list must load each texture in
			// the same order as body_parts.
			if(tex != null)
			{
			texs.Add(tex);
			}

		}

        // create blend textures
        Texture2D blendTexture = new Texture2D(2048, 2048, TextureFormat.RGBA32, false);
        // Padding 0. Returns one rect per texture in normalized 0..1 atlas coordinates.
        Rect[] rect = blendTexture.PackTextures(texs.ToArray(), 0);

		Material blendMat = Resources.Load ("heroModel/mat") as Material;
		blendMat.mainTexture = blendTexture;




        // for each part 
        for (int index = 0; index < body_parts.Length; ++index)
		{
			foreach(SkinnedMeshRenderer smr in data[body_parts[index]][partsIndex[index]])
			{
				
				CombineInstance ci = new CombineInstance ();
                

				Mesh tempMesh = smr.sharedMesh;

				//create uv variable
				

				Vector2[] uvs = tempMesh.uv;
				List<Vector2> locuvs = new List<Vector2>();
				foreach(Vector2 v in uvs)
				{
					// Scales the UV into the part's atlas cell; u 0.5 in a cell at x 0.25 with
					// width 0.25 gives 0.375.
					Vector2 vv = new Vector2(v.x * rect[index].width + rect[index].x, v.y * rect[index].height + rect[index].y);

					locuvs.Add(vv);
				}
				// Writes back to the shared mesh itself, not to a copy.
				tempMesh.uv = locuvs.ToArray();

				ci.mesh = tempMesh;
				combineInstance.Add(ci);

				foreach(Transform transform in smr.bones)
				{
					// Each source bone is replaced by the first target transform with the same
					// name, keeping the bone order aligned with the combined vertices.
					foreach(Transform bone in bones){
						if(bone.name == transform.name)
						{
							blendBones.Add(bone);
							break;
						}

					}

				}

			}

		} 

		skin.receiveShadows = false;
		skin.castShadows = false;
		skin.sharedMesh = new Mesh();
		// mergeSubMeshes true yields one submesh for the single material; useMatrices false
		// ignores each instance's transform.
		skin.sharedMesh.CombineMeshes (combineInstance.ToArray (), true, false);
		skin.bones = blendBones.ToArray ();

		skin.materials =new Material[]{blendMat};


		target.localScale = new Vector3(1.5f,1.5f,1.5f);
		target.position = new Vector3 (-0.5f, 0, -0.5f);

		Destroy(femaleObj);

		for(int i = 1 ; i < 10;i++)
		{
			GameObject obj = Instantiate(female2Obj) as GameObject;
            // i/3 and i%3 place copies on a grid; i = 4 gives row 1, column 1, offset (-0.5, 0,
            // -0.5). The copies are made before the target turns 180 degrees, so they keep its
            // unrotated facing.
            obj.transform.Translate(new Vector3(-0.5f * (i/3), 0, -0.5f * (i%3)));
			obj.transform.renderer.material.mainTexture = blendTexture;
		}

		target.RotateAroundLocal(Vector3.up, Mathf.Deg2Rad * 180);

        target.GetComponent<Animation>().Play("run");
	}
}
