/*
 * Contract for a test component: enable or disable it, reach its GameObject and group, and query
 * expected exceptions, timeout, ignore and platform rules. IComparable lets components be sorted.
 */
using System;
using UnityEngine;

namespace UnityTest
{
    public interface ITestComponent : IComparable<ITestComponent>
    {
        void EnableTest(bool enable);
        GameObject gameObject {get;}
        string Name {get;}
        bool IsTestGroup();
        ITestComponent GetTestGroup();
        bool IsExceptionExpected(string exceptionType);
        bool ShouldSucceedOnException();
        double GetTimeout();
        bool IsIgnored();
        bool ShouldSucceedOnAssertions();
        bool IsExludedOnThisPlatform();
    }
}
