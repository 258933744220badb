/*
 * Holds one static readonly file name, INTROASSIST_PATH.
 */
namespace COTK.Models {
public class PathConstants {
		public PathConstants ()
		{
		}

		public static readonly string INTROASSIST_PATH = "bin003.dat";
}

}
