/*
 * Holds an array of rectangles and a texture in private fields; the constructor sets neither.
 */
using UnityEngine;

namespace textureUtil{
	public class CombinedTexture{
        private Rect[]rect;
        private Texture texture;
		
		public CombinedTexture(){
        }
	}
}
