/*
 * Keeps CotkLayers sorted by tag and creates a layer the first time a transform is assigned an
 * unknown tag. After each insertion it places layer number n's container at baseLayer + n ×
 * layerDepth × baseLayerOffset. update then reparents every tracked transform under its layer.
 */
using System.Collections.Generic;
using UnityEngine;


	public class LayerManager : MonoBehaviour
	{
		public static readonly int normalLayer = 1;
		public static readonly int backgroundLayer = 0;
		public static readonly int selectLayer = 2;
		private List<CotkLayer> layers;
		public int layerDepth;
		public Vector3 baseLayer;
		public Vector3 baseLayerOffset;
		
		public LayerManager () : base ()
		{
			this.layers = new List<CotkLayer> ();
		}
		
		public void Start ()
		{
			
		}
		
		public CotkLayer getLayer (int idx)
		{
			// idx is the position in tag order, not the tag itself. An index past the end throws.
			return this.layers [idx];
		}
		
		private void addNewLayer (CotkLayer l)
		{
			if (l == null)
				return;
			// The new layer goes after every layer with an equal or lower tag, so inserting tag 1
			// into tags [0, 2] gives index 1.
			int idx = 0;
			foreach (CotkLayer cl in layers) {
				if (cl.tag > l.tag) {
					break;
				}
				idx++;
			}
			layers.Insert (idx, l);
			idx = 0;
			// With layerDepth 2, offset (0,0,1) and base (0,0,5), index 0 sits at z 5 and index 1
			// at z 7. Every layer is repositioned because an insertion shifts the later ones.
			foreach (CotkLayer cl in layers) {
				cl.setLayerPostion (layerDepth * baseLayerOffset.x * idx + baseLayer.x, 
					layerDepth * baseLayerOffset.y * idx + baseLayer.y, 
					layerDepth * baseLayerOffset.z * idx + baseLayer.z);
				idx++;
			}
		}

		public bool addTransformOnLayer (Transform t, int z)
		{
			CotkLayer rLayer = null;
			int i = 0;
			foreach (CotkLayer l in layers) {
				if (l.tag == z) {
					rLayer = l;
					break;
				}
			}
			if (rLayer == null) {
				rLayer = new CotkLayer (z);
				addNewLayer (rLayer);
			}
			if (rLayer == null) {
				return false;
			}
			rLayer.addTransform (t);
			update ();
			return true;
		}
		
		public void setTransformOnLayer (Transform t, int z)
		{
			CotkLayer rLayer = null;
			foreach (CotkLayer l in layers) {
				// The transform is added to the matching layer and removed from all others. With
				// no match, addTransformOnLayer creates the layer.
				if (l.tag == z) {
					rLayer = l;
					l.addTransform (t);
				} else
					l.removeTransform (t);
			}
			if (rLayer == null) {
				this.addTransformOnLayer (t, z);
			}
			update ();
		}
		
		public void clear ()
		{
			foreach (CotkLayer l in layers) {
				l.clear ();
			}
		}

		public void removeTransform (Transform t)
		{
			foreach (CotkLayer l in layers) {
				l.removeTransform (t);
			}
		}
		
		public void update ()
		{
			
			int idx = 0;
			foreach (CotkLayer l in layers) {
				l.resetTransform (baseLayerOffset, idx, layerDepth);
				idx++;
			}
		}
	}
