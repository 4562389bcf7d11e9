// Stand-in for MvvmCross 5 (MvvmCross.Platform.Core): reads the property name out of `() => Property`.
using System;
using System.Linq.Expressions;

namespace MvvmCross.Platform.Core
{
    internal static class MvxPropertyNameHelper
    {
        public static string GetPropertyName(LambdaExpression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            var body = expression.Body;
            while (body is UnaryExpression unary
                   && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("Expected a property access such as () => Property, got " + expression, nameof(expression));
        }
    }
}
