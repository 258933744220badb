/*
 * Switches a material's shader by name to give a grey, highlighted, default or dark look, and
 * fetches shared materials from the material manager already set to the grey, highlight or default
 * look.
 */
using UnityEngine;
using model;

namespace utils
{
    public class RenderUtils
    {
        public RenderUtils()
        {
        }

		public static void renderGrey(Material mat){
			if(mat==null){return ;}
			
			mat.shader = Shader.Find("Custom/AlphaGreyScale");
			
		}

		public static void renderHilight(Material mat){
			if(mat==null){return ;}
			mat.shader = Shader.Find("Transparent/Self Illumination");
			mat.SetVector("_IlluminCol", new Vector4(1f,1f,1f,1f));
		}



		public static void renderReset(Material mat){
			if(mat==null){return ;}
			mat.shader = Shader.Find("Custom/MobileShader");
		}
		
		
		public static void renderDrarkness(Material mat){if(mat==null){return ;}
						mat.shader = Shader.Find("Transparent/Diffuse with Self Illumination");
				}


		//获取共享的普通模式和灰色模式材质。
		public static Material getShareEZOldMat(Material oldMat, string texname){

			Material mat = GameManager.getInstance().getMaterialManager().getShareMat(oldMat, texname);
			renderReset(mat);
			return mat;
			
		}

		public static Material getShareEZGreyMat(Material oldMat, string texname){

			// The suffix gives the grey request a different texture name from the plain one used
			// by getShareEZOldMat, and the shader is set on every call, even when the same
			// material comes back.
			Material mat = GameManager.getInstance().getMaterialManager().getShareMat(oldMat, texname+"_grey");
			renderGrey(mat);
			return mat;
			
		}

		public static Material getShareEZHilightMat(Material oldMat, string texname){
			
			Material mat = GameManager.getInstance().getMaterialManager().getShareMat(oldMat, texname+"_Hilight");
			renderHilight(mat);
			return mat;
			
		}

    }
}
