// Stand-in for the UUnit unit-test plugin (UUnit namespace): a test case runs its [UUnitTest] methods, and
// a failed assert throws.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UUnit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UUnitTest : Attribute
    {
    }

    public class UUnitAssertException : Exception
    {
        public UUnitAssertException(string message) : base(message)
        {
        }
    }

    public static class UUnitAssert
    {
        public static void True(bool value)
        {
            if (!value)
            {
                throw new UUnitAssertException("expected true");
            }
        }

        public static void Equals(string wanted, string got)
        {
            if (wanted != got)
            {
                throw new UUnitAssertException(string.Format("expected \"{0}\", got \"{1}\"", wanted, got));
            }
        }
    }

    public class UUnitTestCase
    {
        /// <summary>
        /// Runs each [UUnitTest] method in declaration order; the first failure is thrown as it was raised.
        /// </summary>
        public void Run()
        {
            MethodInfo[] methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
            Array.Sort(methods, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            foreach (MethodInfo method in methods)
            {
                if (!method.IsDefined(typeof(UUnitTest), true))
                {
                    continue;
                }
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
