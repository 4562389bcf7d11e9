// Stand-in for MvvmCross 5 (MvvmCross.Binding.Parse.PropertyPath): source paths, read from text
// ("A.B[2].C['key']") and from lambda expressions (vm => vm.A.B[2].C["key"]).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;

namespace MvvmCross.Binding.Parse.PropertyPath
{
    public static class MvxPropertyPath
    {
        /// <summary>
        /// The steps of <paramref name="path"/>; null, empty or "." is the source itself (no steps).
        /// An index key in quotes is a string, an unquoted one an int when it reads as one.
        /// </summary>
        /// <exception cref="FormatException">The path is malformed.</exception>
        public static IList<MvxPathStep> Parse(string path)
        {
            var steps = new List<MvxPathStep>();
            path = path?.Trim() ?? string.Empty;
            var position = 0;
            while (position < path.Length)
            {
                var c = path[position];
                if (c == '.')
                {
                    position++;
                }
                else if (c == '[')
                {
                    steps.Add(MvxPathStep.Indexer(ReadIndexKey(path, ref position)));
                }
                else
                {
                    var start = position;
                    while (position < path.Length && (char.IsLetterOrDigit(path[position]) || path[position] == '_'))
                    {
                        position++;
                    }

                    if (position == start)
                    {
                        throw new FormatException("Unexpected '" + c + "' at " + position + " in the path '" + path + "'");
                    }

                    steps.Add(MvxPathStep.Property(path.Substring(start, position - start)));
                }
            }

            return steps;
        }

        /// <summary>The path of a lambda made of property and indexer accesses on its parameter ("" for vm => vm).</summary>
        public static string FromExpression(LambdaExpression expression)
        {
            var parts = new List<string>();
            var body = expression.Body;
            while (true)
            {
                while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked)
                {
                    body = ((UnaryExpression)body).Operand;
                }

                if (body is ParameterExpression)
                {
                    break;
                }

                if (body is MemberExpression member && member.Expression != null)
                {
                    parts.Add("." + member.Member.Name);
                    body = member.Expression;
                }
                else if (body is MethodCallExpression call && call.Method.Name == "get_Item" && call.Object != null && call.Arguments.Count == 1)
                {
                    parts.Add(FormatIndexKey(Evaluate(call.Arguments[0])));
                    body = call.Object;
                }
                else if (body.NodeType == ExpressionType.ArrayIndex)
                {
                    var index = (BinaryExpression)body;
                    parts.Add(FormatIndexKey(Evaluate(index.Right)));
                    body = index.Left;
                }
                else
                {
                    throw new ArgumentException("A binding path is made of property and indexer accesses on the lambda's parameter, not " + expression);
                }
            }

            parts.Reverse();
            return string.Concat(parts).TrimStart('.');
        }

        /// <summary>Reads a string in single or double quotes starting at <paramref name="position"/>, with backslash escapes.</summary>
        internal static string ReadQuoted(string text, ref int position)
        {
            var quote = text[position++];
            var result = new StringBuilder();
            while (position < text.Length && text[position] != quote)
            {
                if (text[position] == '\\' && position + 1 < text.Length)
                {
                    position++;
                }

                result.Append(text[position++]);
            }

            if (position >= text.Length)
            {
                throw new FormatException("Unterminated string in '" + text + "'");
            }

            position++;
            return result.ToString();
        }

        private static object ReadIndexKey(string path, ref int position)
        {
            position++;
            object key;
            while (position < path.Length && char.IsWhiteSpace(path[position]))
            {
                position++;
            }

            if (position < path.Length && (path[position] == '\'' || path[position] == '"'))
            {
                key = ReadQuoted(path, ref position);
                while (position < path.Length && char.IsWhiteSpace(path[position]))
                {
                    position++;
                }
            }
            else
            {
                var start = position;
                while (position < path.Length && path[position] != ']')
                {
                    position++;
                }

                var text = path.Substring(start, position - start).Trim();
                key = int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : (object)text;
            }

            if (position >= path.Length || path[position] != ']')
            {
                throw new FormatException("Expected ']' at " + position + " in the path '" + path + "'");
            }

            position++;
            return key;
        }

        private static object Evaluate(Expression expression)
        {
            return expression is ConstantExpression constant
                ? constant.Value
                : Expression.Lambda(expression).Compile().DynamicInvoke();
        }

        private static string FormatIndexKey(object key)
        {
            if (key is string text)
            {
                return "['" + text.Replace("\\", "\\\\").Replace("'", "\\'") + "']";
            }

            return "[" + Convert.ToString(key, CultureInfo.InvariantCulture) + "]";
        }
    }
}
