/*
 * UUnit test case whose single test method, TestSaveBattleData, has an empty body.
 */
using UnityEngine;
using UUnit;

public class ZalvoVioTest : UUnitTestCase
{
	[UUnitTest]
	public void TestSaveBattleData()
	{

	}
}
