/*
 * Frames steps a fixed count, Until steps until its condition holds or fails after max steps, and
 * Find casts Program's lookup by type name.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Steps the example's screens frame by frame.</summary>
static class Play
{
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Step();
	}

	public static void Until(Func<bool> done, int max = 3000)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < max, "timed out");
			Engine.Step();
		}
	}

	public static T Find<T>() where T : Component
	{
		return (T)Program.Find(typeof(T).Name);
	}
}
