using System;
using System.Linq.Expressions;
using System.Reflection;

namespace TelreTo.Selmenex.Helpers
{
    public static class PropertyHelper
    {
        /// <summary>
        /// Finds the property an expression such as x =&gt; x.Id selects, also when a value type
        /// is boxed to object.
        /// </summary>
        public static PropertyInfo GetPropertyInfo<TModel>(Expression<Func<TModel, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            if (body is MemberExpression member && member.Member is PropertyInfo property)
            {
                return property;
            }

            throw new ArgumentException("Expression does not select a property: " + expression, nameof(expression));
        }
    }
}
