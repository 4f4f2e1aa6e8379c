// Stand-in: turns the command trees that Entity Framework 4 hands a provider into PostgreSQL SQL.
// Every relational node becomes a SELECT whose columns are the leaves of its row type, named by
// their path ("Extent2.TeacherId"), so a variable bound to it is the subquery's alias and a
// property chain on that variable is one quoted column. Values go in as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Linq;
using Npgsql;

namespace PgEntityProvider
{
    internal sealed class PgSqlGenerator
    {
        private readonly NpgsqlCommand command = new NpgsqlCommand();

        public static NpgsqlCommand Generate(DbCommandTree tree)
        {
            var generator = new PgSqlGenerator();
            foreach (var parameter in tree.Parameters)
            {
                generator.command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
            }
            generator.command.CommandText = generator.Statement(tree);
            return generator.command;
        }

        private string Statement(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null)
            {
                return Select(query.Query);
            }
            var insert = tree as DbInsertCommandTree;
            if (insert != null)
            {
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                return "INSERT INTO " + Target(insert.Target) + " (" + string.Join(", ", clauses.Select(Column)) + ") VALUES ("
                    + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")" + Returning(insert.Returning);
            }
            var update = tree as DbUpdateCommandTree;
            if (update != null)
            {
                var sets = update.SetClauses.Cast<DbSetClause>().Select(c => Column(c) + " = " + Scalar(c.Value));
                return "UPDATE " + Target(update.Target) + " SET " + string.Join(", ", sets) + " WHERE " + Scalar(update.Predicate) + Returning(update.Returning);
            }
            // Any tree that is not a query, insert or update is cast as a delete, so a function
            // command tree fails here with InvalidCastException.
            var delete = (DbDeleteCommandTree)tree;
            return "DELETE FROM " + Target(delete.Target) + " WHERE " + Scalar(delete.Predicate);
        }

        private string Target(DbExpressionBinding target)
        {
            return Table(((DbScanExpression)target.Expression).Target) + " AS " + Quote(target.VariableName);
        }

        private static string Column(DbSetClause clause)
        {
            return Quote(((DbPropertyExpression)clause.Property).Property.Name);
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + ColumnList(returning);
        }

        private string Select(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return "SELECT " + Quote(filter.Input.VariableName) + ".* FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    return "SELECT " + ColumnList(project.Projection) + " FROM " + From(project.Input);
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)e;
                    return "SELECT " + Quote(sort.Input.VariableName) + ".* FROM " + From(sort.Input) + OrderBy(sort.SortOrder);
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)e;
                    string input = Select(limit.Argument);
                    return (limit.Argument.ExpressionKind == DbExpressionKind.Sort ? input : "SELECT * FROM (" + input + ") AS \"limit\"") + " LIMIT " + Scalar(limit.Limit);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                    var join = (DbJoinExpression)e;
                    string kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ";
                    return JoinSelect(new[] { join.Left, join.Right }) + From(join.Left) + kind + From(join.Right) + " ON " + Scalar(join.JoinCondition);
                // Other relational nodes, such as Skip, Distinct, GroupBy, cross joins or set
                // operations, are not translated and throw.
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not translate " + e.ExpressionKind + " as a relation.");
            }
        }

        private string From(DbExpressionBinding binding)
        {
            var scan = binding.Expression as DbScanExpression;
            return (scan != null ? Table(scan.Target) : "(" + Select(binding.Expression) + ")") + " AS " + Quote(binding.VariableName);
        }

        private static string JoinSelect(IEnumerable<DbExpressionBinding> inputs)
        {
            var columns = inputs.SelectMany(b => Leaves(ElementType(b.Expression)).Select(p => Quote(b.VariableName) + "." + Quote(p) + " AS " + Quote(Path(b.VariableName, p))));
            return "SELECT " + string.Join(", ", columns) + " FROM ";
        }

        private string OrderBy(IEnumerable<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST")));
        }

        private string ColumnList(DbExpression projection)
        {
            return string.Join(", ", Columns(projection, null).Select(c => c.Value + " AS " + Quote(c.Key)));
        }

        private IEnumerable<KeyValuePair<string, string>> Columns(DbExpression e, string name)
        {
            var row = e.ResultType.EdmType as RowType;
            if (e.ExpressionKind == DbExpressionKind.NewInstance && row != null)
            {
                var arguments = ((DbNewInstanceExpression)e).Arguments;
                return arguments.SelectMany((argument, i) => Columns(argument, Path(name, row.Properties[i].Name)));
            }
            return new[] { new KeyValuePair<string, string>(name, Scalar(e)) };
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    var constant = (DbConstantExpression)e;
                    var parameter = new NpgsqlParameter("c" + command.Parameters.Count, DbTypeOf(e.ResultType)) { Value = constant.Value };
                    command.Parameters.Add(parameter);
                    return "@" + parameter.ParameterName;
                case DbExpressionKind.Null:
                    return "CAST(NULL AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Property:
                    return Reference(e);
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbUnaryExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbUnaryExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Cast:
                    return "CAST(" + Scalar(((DbUnaryExpression)e).Argument) + " AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.Case:
                    var @case = (DbCaseExpression)e;
                    return "CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(@case.Then[i]))) + " ELSE " + Scalar(@case.Else) + " END";
                // Function calls, arithmetic, Like and the other scalar kinds not listed above
                // have no translation and throw.
                default:
                    throw new NotSupportedException("The PostgreSQL stand-in provider does not translate " + e.ExpressionKind + ".");
            }
        }

        private string Binary(DbExpression e, string op)
        {
            var binary = (DbBinaryExpression)e;
            return "(" + Scalar(binary.Left) + op + Scalar(binary.Right) + ")";
        }

        // Var(v).a.b is the column "a.b" of the relation aliased v.
        private static string Reference(DbExpression e)
        {
            string path = "";
            while (e.ExpressionKind == DbExpressionKind.Property)
            {
                var property = (DbPropertyExpression)e;
                path = Path(property.Property.Name, path);
                e = property.Instance;
            }
            // A property read from anything but a variable reference, such as a constructed row,
            // throws.
            if (e.ExpressionKind != DbExpressionKind.VariableReference)
            {
                throw new NotSupportedException("The PostgreSQL stand-in provider reads properties of variables only, not of " + e.ExpressionKind + ".");
            }
            return Quote(((DbVariableReferenceExpression)e).VariableName) + "." + Quote(path);
        }

        private static string Table(EntitySetBase set)
        {
            MetadataProperty schema, table;
            string name = set.MetadataProperties.TryGetValue("Table", false, out table) && table.Value != null ? (string)table.Value : set.Name;
            return (set.MetadataProperties.TryGetValue("Schema", false, out schema) && schema.Value != null ? Quote((string)schema.Value) + "." : "") + Quote(name);
        }

        private static TypeUsage ElementType(DbExpression relation)
        {
            return ((CollectionType)relation.ResultType.EdmType).TypeUsage;
        }

        private static IEnumerable<string> Leaves(TypeUsage type)
        {
            var structural = type.EdmType as StructuralType;
            if (structural == null)
            {
                return new[] { "" };
            }
            return structural.Members.OfType<EdmProperty>().SelectMany(m => Leaves(m.TypeUsage).Select(p => Path(m.Name, p)));
        }

        private static string Path(string head, string tail)
        {
            return string.IsNullOrEmpty(head) ? tail : string.IsNullOrEmpty(tail) ? head : head + "." + tail;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Only Int32 and String are mapped. A parameter, constant, null or cast of any other
        /// primitive kind, such as DateTime or Boolean, makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<PrimitiveTypeKind, KeyValuePair<string, DbType>> Types = new Dictionary<PrimitiveTypeKind, KeyValuePair<string, DbType>>
        {
            { PrimitiveTypeKind.Int32, new KeyValuePair<string, DbType>("int4", DbType.Int32) },
            { PrimitiveTypeKind.String, new KeyValuePair<string, DbType>("varchar", DbType.String) },
        };

        private static string StoreType(TypeUsage type)
        {
            return Types[((PrimitiveType)type.EdmType).PrimitiveTypeKind].Key;
        }

        private static DbType DbTypeOf(TypeUsage type)
        {
            return Types[((PrimitiveType)type.EdmType).PrimitiveTypeKind].Value;
        }
    }
}
