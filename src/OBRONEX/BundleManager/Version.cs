/*
 * The build's version number, which the update check compares with the server's version.
 */
using UnityEngine;

namespace OBRONEX.BundleManager
{
  public class Version {

	public static int VERSION_CODE = 11;
  }
}
