/*
 * Builds Func<T, bool> expression predicates step by step: True and False are starting seeds, and
 * And and Or join two predicates into one lambda that keeps the first one's parameter. For
 * example, True<T>().And(a).Or(b) yields f => (true && a(f)) || b(f).
 */
using System;
using System.Linq.Expressions;
using System.Linq;

using TELTATRO.CoreKit;

namespace TELTATRO.LinqKit
{
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>() { return f => true; }
        public static Expression<Func<T, bool>> False<T>() { return f => false; }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
                            Expression<Func<T, bool>> expr2)
        {
            // Calls expr2 on expr1's parameters so both bodies share one parameter.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>
                  (Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
                            Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>
                  (Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
        }
    }
}
