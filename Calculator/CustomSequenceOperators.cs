/*
 * Supplies a Combine extension that pairs two double sequences element by element and yields func
 * of each pair, stopping at the shorter one: {1,2,3} and {10,20} with addition give 11, 22.
 */
namespace Calculator
{
    using System;

    using System.Collections.Generic;
    //https://stackoverflow.com/questions/8187759/apply-a-function-to-two-lists-in-parallel
    public static class CustomSequenceOperators
    {
        public static IEnumerable<double> Combine(this IEnumerable<double> first, IEnumerable<double> second, Func<double, double, double> func)
        {
            using (var e1 = first.GetEnumerator())
            using (var e2 = second.GetEnumerator())
                while (e1.MoveNext() && e2.MoveNext())
                    yield return func(e1.Current, e2.Current);
        }
    }
}
