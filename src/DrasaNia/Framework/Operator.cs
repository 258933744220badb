/*
 * Comparison operators, with Equal at 0 followed by four ordered comparisons.
 */
namespace DrasaNia.Framework
{
	public enum Operator
	{
		Equal = 0,
		GreaterThan,
		LessThan,
		GreaterThanOrEqual,
		LessThanOrEqual
	}
}
