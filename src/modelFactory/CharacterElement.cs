/*
 * Describes one character part by name and bundle. Load scans the bundle's ObjectContainer for the
 * objects named "rendererobject" and "bonenames" and the one named after the part.
 * GetSkinnedMeshRenderer loads on demand and instantiates a new copy per call. GetTex and
 * GetBoneNames only read what Load found, so Load must run first.
 */
using UnityEngine;

namespace modelFactory{
	//使用方式：此类是一个结构，Load()方法会从bundle包中取出活动的内容，此后CharacterElement就可以使用
	[System.Serializable]
	public class CharacterElement{

		public string name;

		public string bundleName;
	
		Object gameObjectRequest;
		Object textureRequest;
		Object boneNameRequest;

		public CharacterElement(string name,string bundleName){

				this.name = name;
				this.bundleName = bundleName;
		}


		public void Unload(){
			if(wraper!=null){
				wraper.unLoad(true);
			}
		}
		
		BundleAssetWraper wraper;

		public BundleAssetWraper getBundleAssetWraper(){
			if(wraper==null){
				wraper = WraperManager.getWraper(bundleName);
			}
			return wraper;
		}

		//从bundle中取出资源，这里是取初角色个部分使用的材质、样式、骨骼信息列表
		public void Load(){
			ObjectContainer container = getBundleAssetWraper().getAsset().mainAsset as ObjectContainer;
			// A later object with a matching name replaces an earlier one.
			foreach(Object o in container.container){
					if(o.name == "rendererobject"){
						gameObjectRequest = o;
					}
					if(o.name == name){
						textureRequest = o;
					}
					if(o.name == "bonenames"){
						boneNameRequest = o;
					}
			}

		}

		
		public SkinnedMeshRenderer GetSkinnedMeshRenderer(){

				if(gameObjectRequest == null){
					Load();
				}

				GameObject go = (GameObject)Object.Instantiate(gameObjectRequest);
				SkinnedMeshRenderer renderer = (SkinnedMeshRenderer) go.renderer;

				return renderer;
		}

		public Texture2D GetTex(){
				
				return (Texture2D) textureRequest;
		}

		public string[] GetBoneNames(){
				StringHolder holder = (StringHolder)boneNameRequest;
				return holder.content;
		}

	}
}
