/*
 * Exercises SetOf<int>: construction with duplicates, Add, Remove and Contains, and the operators.
 * Here + adds an element or a set, - removes one, * intersects, <= and >= test subset and
 * superset, and == compares content. Union, Difference and Intersect change the set in place,
 * while the operators leave both operands alone. ToString prints the elements in ascending order
 * inside brackets, and equal sets must also hash alike.
 */
using System.Collections.Generic;
using GARTATRO.Utils.Types;
using Xunit;

namespace GARTATRO.Utils.Tests
{
	public class SetOfTests
	{
		[Fact]
		public void SetAlgebra()
		{
			// The repeated 2 is stored once, so four arguments give Count 3.
			SetOf<int> s = new SetOf<int>(1, 2, 2, 3);
			Assert.Equal(3, s.Count);
			Assert.Equal("[1, 2, 3]", s.ToString());

			s.Add(4);
			s.Remove(1);
			Assert.False(s.Contains(1));
			Assert.Equal(new List<int> { 2, 3, 4 }, s.ToList());

			Assert.Equal("[2, 3, 4, 5]", (s + 5).ToString());
			Assert.Equal("[2, 4]", (s - 3).ToString());
			// * is intersection: {2, 3, 4} with {3, 4, 9} keeps 3 and 4.
			Assert.Equal("[3, 4]", (s * new SetOf<int>(3, 4, 9)).ToString());
			Assert.True(new SetOf<int>(3) <= s);
			Assert.True(s >= new SetOf<int>(2, 4));
			Assert.True(s != new SetOf<int>(2, 3));

			// In-place edits: after adding 7 and removing 2 the set is {3, 4, 7}, so it is no
			// subset of {3, 4}.
			s.Union(new SetOf<int>(7));
			s.Difference(new int[] { 2 });
			Assert.True(s.IsSuperset(new int[] { 3, 4, 7 }));
			Assert.False(s.IsSubset(new int[] { 3, 4 }));
		}

		[Fact]
		public void OperatorsLeaveTheirOperandsUnchanged()
		{
			SetOf<int> a = new SetOf<int>(1, 2);
			SetOf<int> b = new SetOf<int>(2, 3);

			SetOf<int> sum = a + b;
			SetOf<int> diff = a - b;
			SetOf<int> product = a * b;

			Assert.Equal("[1, 2, 3]", sum.ToString());
			Assert.Equal("[1]", diff.ToString());
			Assert.Equal("[2]", product.ToString());
			Assert.Equal("[1, 2]", a.ToString());
			Assert.Equal("[2, 3]", b.ToString());
		}

		[Fact]
		public void IntersectWithAnArrayAndWithASet()
		{
			SetOf<int> a = new SetOf<int>(1, 2, 3);
			a.Intersect(new int[] { 2, 3, 4 });
			Assert.Equal("[2, 3]", a.ToString());

			a.Intersect(new SetOf<int>(3, 5));
			Assert.Equal("[3]", a.ToString());
		}

		[Fact]
		public void SubsetAndSupersetHoldForEqualSets()
		{
			SetOf<int> a = new SetOf<int>(1, 2);
			SetOf<int> b = new SetOf<int>(2, 1);

			// Equal sets count as both subset and superset; order of construction does not matter.
			Assert.True(a <= b);
			Assert.True(a >= b);
			Assert.False(a <= new SetOf<int>(1, 3));
		}

		[Fact]
		public void EqualityComparesContent()
		{
			Assert.True(new SetOf<int>(1, 2) == new SetOf<int>(2, 1));
			Assert.False(new SetOf<int>(1, 2) == new SetOf<int>(1, 3));
			Assert.False(new SetOf<int>(1, 2) == new SetOf<int>(1, 2, 3));
			Assert.True(new SetOf<int>(1, 2).Equals(new SetOf<int>(2, 1)));
			// HashSet lookup needs equal GetHashCode for {2, 1} and {1, 2}, not only Equals.
			Assert.Contains(new SetOf<int>(2, 1), new HashSet<SetOf<int>> { new SetOf<int>(1, 2) });
		}
	}
}
