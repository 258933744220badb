// Stand-in for Unity Test Tools' AssertionComponent, TestComponent and TestResult (UnityTest namespace):
// the game's files name these types only.
using UnityEngine;

namespace UnityTest
{
    public class AssertionComponent : MonoBehaviour
    {
    }

    public class TestComponent : MonoBehaviour
    {
    }

    public class TestResult
    {
    }
}
