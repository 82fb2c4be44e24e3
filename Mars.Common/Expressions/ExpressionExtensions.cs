/*
 * Returns the name of the member that a lambda reads. It unwraps one Convert node first, so x =>
 * x.Count typed to return object still gives "Count"; any other body throws.
 */
using System;
using System.Linq.Expressions;

namespace Mars.Common.Expressions
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The name of the member that the expression reads, as in <c>x => x.Title</c>.
        /// </summary>
        public static string GetNameFor<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            Expression body = expression.Body;
            var conversion = body as UnaryExpression;
            // A value-type member read through a lambda that returns object compiles as
            // Convert(x.Count), so the member sits in the operand.
            if (conversion != null && conversion.NodeType == ExpressionType.Convert)
            {
                body = conversion.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                // Method calls, constants and nested conversions are not member reads and end
                // here.
                throw new ArgumentException("The expression does not read a member: " + expression, "expression");
            }
            return member.Member.Name;
        }
    }
}
