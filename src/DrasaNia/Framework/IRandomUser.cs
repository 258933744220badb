/*
 * Holds a settable System.Random instance plus an InitializeRandom method.
 */
using System;

namespace DrasaNia.Framework
{
	public interface IRandomUser
	{
		Random Random
		{ get; set; }
		
		void InitializeRandom();
	}
}
