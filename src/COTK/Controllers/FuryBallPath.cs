/*
 * Holds two fixed name paths through the UI hierarchy: one to the fury edge object and one to its
 * energy mask.
 */
namespace COTK.Controllers
{
	public class FuryBallPath {
		public FuryBallPath () {
		}

		public static readonly string[] EDGE_PATH = new string[]{	"UIRoot", 
			"Anchor bottom",
			"anger",
			"MaskEnergy",
			"edge"};

		public static readonly string[] ENERGY_MASK_PATH = new string[]{	"UIRoot", 
			"Anchor bottom",
			"anger",
			"MaskEnergy"
		};

	}

}
