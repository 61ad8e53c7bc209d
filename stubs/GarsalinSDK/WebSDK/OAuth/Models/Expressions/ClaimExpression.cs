// Stand-in for the vendor SDK's claim expression: a condition on the claims of a signed-in user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsalinSDK.WebSDK.OAuth.Models.Expressions
{
    /// <summary>A condition on the claims of a signed-in user.</summary>
    public class ClaimExpression
    {
        private readonly Func<IReadOnlyDictionary<string, List<string>>, bool> m_test;

        private ClaimExpression(Func<IReadOnlyDictionary<string, List<string>>, bool> test)
        {
            m_test = test;
        }

        /// <summary>Met when the claim named key holds one of the values.</summary>
        public static ClaimExpression Requires(string key, params string[] values)
        {
            return new ClaimExpression(claims => claims.TryGetValue(key, out List<string> held) && held.Any(values.Contains));
        }

        /// <summary>Met when any of the expressions is met.</summary>
        public static ClaimExpression Any(params ClaimExpression[] expressions)
        {
            return new ClaimExpression(claims => expressions.Any(x => x.IsSatisfiedBy(claims)));
        }

        public bool IsSatisfiedBy(IReadOnlyDictionary<string, List<string>> claims) => claims != null && m_test(claims);
    }
}
