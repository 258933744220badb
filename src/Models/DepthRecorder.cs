/*
 * Holds one public depth value that starts at 50.
 */
using UnityEngine;
namespace Models {
    public class DepthRecorder    {


        public int depth = 50;
    }
}
