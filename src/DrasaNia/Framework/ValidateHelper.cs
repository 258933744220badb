/*
 * Runs the given predicate and returns its result.
 */
using System;

namespace DrasaNia.Framework
{
	public static class ValidateHelper
	{
		public static bool Validate(Func<bool> func)
		{
			return func.Invoke();
		}
	}
}
