/*
 * combineTextures returns null for any input array.
 */
using UnityEngine;

namespace textureUtil{
	public class TextureCompressor{
		
		public TextureCompressor(){
        }
        
        public TextureData combineTextures(Texture[] tex){
			return null;
		}
	}
}
