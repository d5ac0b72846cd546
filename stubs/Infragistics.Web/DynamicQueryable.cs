// Stand-in for the library's dynamic LINQ helper: sorting, paging and counting of an untyped IQueryable.
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Infragistics.Web.UI.Framework.Data
{
	internal static class DynamicQueryable
	{
		private static IQueryable Call(string method, IQueryable source, Type[] types, params Expression[] args)
		{
			Expression[] all = new Expression[args.Length + 1];
			all[0] = source.Expression;
			args.CopyTo(all, 1);
			return source.Provider.CreateQuery(Expression.Call(typeof(Queryable), method, types, all));
		}

		/// <summary>Sorts by a list like "Name desc, City": field names of the element type, each optionally followed by asc or desc.</summary>
		public static IQueryable OrderBy(IQueryable source, string ordering)
		{
			bool first = true;
			foreach (string part in ordering.Split(','))
			{
				string[] words = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				bool desc = words.Length > 1 && words[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
				ParameterExpression p = Expression.Parameter(source.ElementType, "x");
				Expression body = p;
				foreach (string name in words[0].Split('.')) body = Expression.PropertyOrField(body, name);
				string method = (first ? "OrderBy" : "ThenBy") + (desc ? "Descending" : "");
				source = Call(method, source, new[] { source.ElementType, body.Type }, Expression.Quote(Expression.Lambda(body, p)));
				first = false;
			}
			return source;
		}

		public static IQueryable Skip(IQueryable source, int count) { return Call("Skip", source, new[] { source.ElementType }, Expression.Constant(count)); }
		public static IQueryable Take(IQueryable source, int count) { return Call("Take", source, new[] { source.ElementType }, Expression.Constant(count)); }
		public static int Count(IQueryable source)
		{
			return (int)source.Provider.Execute(Expression.Call(typeof(Queryable), "Count", new[] { source.ElementType }, source.Expression));
		}
	}
}
