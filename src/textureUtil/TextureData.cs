/*
 * Stores one four-float rectangle per texture index, with the number of slots fixed at
 * construction. setTextureRect copies the first four values into a slot allocated on first use, so
 * the caller can reuse its array. getTextureRect returns the stored array itself, or null for a
 * slot never set.
 */
namespace textureUtil{
	[System.Serializable]
	public class TextureData
	{
		float[][] rects ;
		
		public TextureData(int totalCount){
			rects = new float[totalCount][];
		}
		
		/// <summary>
		/// idx must lie in 0 to totalCount - 1 and rect must hold at least four values, otherwise
		/// an index exception is thrown.
		/// </summary>
		public void setTextureRect(int idx, float[]rect){
			if(rects[idx]==null){
				rects[idx]=new float[4];
			}
			rects[idx][0] = rect[0];
			rects[idx][1] = rect[1];
			rects[idx][2] = rect[2];
			rects[idx][3] = rect[3];
		}
		
		public float[] getTextureRect(int idx){
			return rects[idx];
		}
	}
}
