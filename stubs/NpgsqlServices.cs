// Stand-in for an Entity Framework 6 provider for PostgreSQL: none is served on NuGet here.
// A small DbProviderServices over Npgsql, written from EF6's public provider API and from the
// queries this site's models make: it turns EF's store command trees into PostgreSQL SQL,
// always passing values as parameters. Registered in Web.config under the invariant name "Npgsql".
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace Sistema_Asistencia.Stubs
{
    public class NpgsqlServices : DbProviderServices
    {
        public static NpgsqlServices Instance { get; } = new NpgsqlServices();

        /// <summary>
        /// Always gives "15" without opening or reading the connection, whereas the EF6 provider
        /// for Npgsql takes the token from the server version the connection reports.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generador = new SqlGenerator();
            var command = new NpgsqlCommand(generador.Generar(commandTree));
            foreach (var parametro in commandTree.Parameters)
            {
                command.Parameters.Add(SqlGenerator.Parametro(parametro.Key, parametro.Value, null));
            }
            command.Parameters.AddRange(generador.Parametros.ToArray());
            return CreateCommandDefinition(command);
        }
    }

    // The store types the SSDL uses, and the ones casts and parameters need.
    internal class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only these six kinds map to store types, so GetStoreType throws KeyNotFoundException for
        /// any other kind, such as Int64, Guid or Double, which the EF6 Npgsql provider maps.
        /// </summary>
        internal static readonly Dictionary<PrimitiveTypeKind, string> TiposStore = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.Int32, "integer" }, { PrimitiveTypeKind.Decimal, "numeric" },
            { PrimitiveTypeKind.String, "text" }, { PrimitiveTypeKind.Boolean, "boolean" }, { PrimitiveTypeKind.DateTime, "timestamp" },
            { PrimitiveTypeKind.Time, "time" }
        };

        // The facets each kind of type must declare, all fixed.
        private static readonly Dictionary<PrimitiveTypeKind, string> Facetas = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.Decimal, "<Precision DefaultValue=\"28\" Constant=\"true\" /><Scale DefaultValue=\"8\" Constant=\"true\" />" },
            { PrimitiveTypeKind.String, "<MaxLength DefaultValue=\"1073741823\" Constant=\"true\" /><Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" />" },
            { PrimitiveTypeKind.DateTime, "<Precision DefaultValue=\"6\" Constant=\"true\" />" },
            { PrimitiveTypeKind.Time, "<Precision DefaultValue=\"6\" Constant=\"true\" />" }
        };

        public NpgsqlManifest() : base(XmlReader.Create(new StringReader(
            "<ProviderManifest Namespace=\"Npgsql\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>" +
            string.Concat(TiposStore.Concat(new[] { new KeyValuePair<PrimitiveTypeKind, string>(PrimitiveTypeKind.DateTime, "date") }).Select(t =>
                "<Type Name=\"" + t.Value + "\" PrimitiveTypeKind=\"" + t.Key + "\"><FacetDescriptions>" +
                (Facetas.ContainsKey(t.Key) ? Facetas[t.Key] : "") + "</FacetDescriptions></Type>")) +
            "</Types></ProviderManifest>")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            return edmType.PrimitiveTypeKind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(edmType, true, false)
                : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var nombre = TiposStore[((PrimitiveType)edmType.EdmType).PrimitiveTypeKind];
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[nombre]);
        }

        /// <summary>
        /// Throws for every request, so the store schema information that EF tools ask a real
        /// provider for is not available here.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }

    // Each relational node becomes a subquery whose columns get flat, unique names; its shape maps
    // the node's (possibly nested) record type onto those columns.
    internal class SqlGenerator
    {
        internal readonly List<NpgsqlParameter> Parametros = new List<NpgsqlParameter>();
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();
        private int columnas;

        private class Nodo
        {
            public string Sql;
            public object Forma; // string: a column; Dictionary<string, object>: a record
        }

        internal static NpgsqlParameter Parametro(string nombre, TypeUsage tipo, object valor)
        {
            var tipoStore = tipo.EdmType.Name;
            var kind = ((PrimitiveType)tipo.EdmType).PrimitiveTypeKind;
            var parametro = new NpgsqlParameter(nombre, valor ?? DBNull.Value);
            // Kinds other than those listed are sent as DbType.String, where the real provider
            // sets a matching type.
            parametro.DbType = tipoStore == "date" ? DbType.Date
                : kind == PrimitiveTypeKind.Time ? DbType.Time
                : kind == PrimitiveTypeKind.DateTime ? DbType.DateTime
                : kind == PrimitiveTypeKind.Decimal ? DbType.Decimal
                : kind == PrimitiveTypeKind.Boolean ? DbType.Boolean
                : kind == PrimitiveTypeKind.Int32 ? DbType.Int32
                : DbType.String;
            return parametro;
        }

        internal string Generar(DbCommandTree tree)
        {
            if (tree is DbQueryCommandTree query)
            {
                return Relacion(query.Query).Sql;
            }
            var modificacion = (DbModificationCommandTree)tree;
            var v = modificacion.Target.VariableName;
            var tabla = Tabla((DbScanExpression)modificacion.Target.Expression);
            variables[v] = Calificar(FormaDeTabla((DbScanExpression)modificacion.Target.Expression), v);
            if (tree is DbInsertCommandTree insert)
            {
                var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
                return "INSERT INTO " + tabla + " AS " + Q(v) + " (" + string.Join(", ", sets.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name))) +
                    ") VALUES (" + string.Join(", ", sets.Select(s => Sql(s.Value))) + ")" + Returning(insert.Returning);
            }
            if (tree is DbUpdateCommandTree update)
            {
                return "UPDATE " + tabla + " AS " + Q(v) + " SET " +
                    string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Q(((DbPropertyExpression)s.Property).Property.Name) + " = " + Sql(s.Value))) +
                    " WHERE " + Sql(update.Predicate) + Returning(update.Returning);
            }
            return "DELETE FROM " + tabla + " AS " + Q(v) + " WHERE " + Sql(((DbDeleteCommandTree)tree).Predicate);
        }

        private string Returning(DbExpression returning)
        {
            // EF reads the returned values by the store column's name.
            return returning == null ? "" : " RETURNING " +
                string.Join(", ", ((Dictionary<string, object>)Valor(returning)).Select(c => c.Value + " AS " + Q(c.Key)));
        }

        private static string Q(string nombre)
        {
            return "\"" + nombre.Replace("\"", "\"\"") + "\"";
        }

        private static string Tabla(DbScanExpression scan)
        {
            var set = (EntitySet)scan.Target;
            return Q(set.Schema ?? "public") + "." + Q(set.Table ?? set.Name);
        }

        private static Dictionary<string, object> FormaDeTabla(DbScanExpression scan)
        {
            return ((EntityType)scan.Target.ElementType).Properties.ToDictionary(p => p.Name, p => (object)Q(p.Name));
        }

        private static object Calificar(object forma, string variable)
        {
            var registro = forma as Dictionary<string, object>;
            return registro == null ? (object)(Q(variable) + "." + forma) : registro.ToDictionary(c => c.Key, c => Calificar(c.Value, variable));
        }

        // Gives every leaf of a value a new column name in the select list, and returns its shape.
        private object Aplanar(object valor, List<string> select)
        {
            var registro = valor as Dictionary<string, object>;
            if (registro != null)
            {
                return registro.ToDictionary(c => c.Key, c => Aplanar(c.Value, select));
            }
            var columna = "c" + (++columnas);
            select.Add(valor + " AS " + columna);
            return columna;
        }

        private string Enlazar(DbExpression input, string variable)
        {
            return Enlazar(input, variable, out _);
        }

        private string Enlazar(DbExpression input, string variable, out object forma)
        {
            var nodo = Relacion(input);
            forma = nodo.Forma;
            variables[variable] = Calificar(nodo.Forma, variable);
            return "(" + nodo.Sql + ") AS " + Q(variable);
        }

        private Nodo Proyectar(object valor, string from)
        {
            var select = new List<string>();
            var forma = Aplanar(valor, select);
            return new Nodo { Sql = "SELECT " + string.Join(", ", select) + " FROM " + from, Forma = forma };
        }

        private Nodo Envolver(Nodo interno, string resto)
        {
            var alias = "t" + (++columnas);
            return new Nodo { Sql = "SELECT * FROM (" + interno.Sql + ") AS " + alias + resto, Forma = interno.Forma };
        }

        /// <summary>
        /// Handles only scans, filters, projections, inner and left joins, grouping, limit,
        /// distinct and single-row selects, and writes a full outer join as a left one; sorting,
        /// skipping, set operations and apply throw NotSupportedException, so a LINQ OrderBy or
        /// Skip fails here although the real provider translates it.
        /// </summary>
        private Nodo Relacion(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return new Nodo { Sql = "SELECT * FROM " + Tabla(scan), Forma = FormaDeTabla(scan) };
                case DbFilterExpression filter:
                    {
                        var from = Enlazar(filter.Input.Expression, filter.Input.VariableName, out var forma);
                        return new Nodo { Sql = "SELECT * FROM " + from + " WHERE " + Sql(filter.Predicate), Forma = forma };
                    }
                case DbProjectExpression project:
                    {
                        var from = Enlazar(project.Input.Expression, project.Input.VariableName);
                        return Proyectar(Valor(project.Projection), from);
                    }
                case DbJoinExpression join:
                    {
                        var izquierda = Enlazar(join.Left.Expression, join.Left.VariableName);
                        var derecha = Enlazar(join.Right.Expression, join.Right.VariableName);
                        var tipo = join.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ";
                        var registro = new Dictionary<string, object>
                        {
                            { join.Left.VariableName, variables[join.Left.VariableName] },
                            { join.Right.VariableName, variables[join.Right.VariableName] }
                        };
                        return Proyectar(registro, izquierda + tipo + derecha + " ON " + Sql(join.JoinCondition));
                    }
                case DbGroupByExpression group:
                    {
                        var from = Enlazar(group.Input.Expression, group.Input.VariableName);
                        variables[group.Input.GroupVariableName] = variables[group.Input.VariableName];
                        var claves = group.Keys.Select(Sql).ToList();
                        var valores = claves.Concat(group.Aggregates.Cast<DbFunctionAggregate>().Select(a =>
                            "CAST(" + a.Function.Name.ToUpperInvariant() + "(" + string.Join(", ", a.Arguments.Select(Sql)) +
                            ") AS " + TipoStore(a.ResultType) + ")")).ToList();
                        var propiedades = ((RowType)((CollectionType)group.ResultType.EdmType).TypeUsage.EdmType).Properties;
                        var registro = new Dictionary<string, object>();
                        for (int i = 0; i < valores.Count; i++)
                        {
                            registro[propiedades[i].Name] = valores[i];
                        }
                        return Proyectar(registro, from + (claves.Count > 0 ? " GROUP BY " + string.Join(", ", claves) : ""));
                    }
                case DbLimitExpression limit:
                    return Envolver(Relacion(limit.Argument), " LIMIT " + Sql(limit.Limit));
                case DbDistinctExpression distinct:
                    {
                        var interno = Relacion(distinct.Argument);
                        return new Nodo { Sql = "SELECT DISTINCT * FROM (" + interno.Sql + ") AS t" + (++columnas), Forma = interno.Forma };
                    }
                case DbNewInstanceExpression fila when fila.Arguments.Count == 1:
                    {
                        var select = new List<string>();
                        var forma = Aplanar(Valor(fila.Arguments[0]), select);
                        return new Nodo { Sql = "SELECT " + string.Join(", ", select), Forma = forma };
                    }
                default:
                    throw new NotSupportedException("Expresión no soportada: " + e.ExpressionKind);
            }
        }

        private string Sql(DbExpression e)
        {
            return (string)Valor(e);
        }

        private static string TipoStore(TypeUsage tipo)
        {
            return NpgsqlManifest.TiposStore[((PrimitiveType)tipo.EdmType).PrimitiveTypeKind];
        }

        private static readonly Dictionary<DbExpressionKind, string> Operadores = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " }, { DbExpressionKind.LessThan, " < " },
            { DbExpressionKind.LessThanOrEquals, " <= " }, { DbExpressionKind.GreaterThan, " > " }, { DbExpressionKind.GreaterThanOrEquals, " >= " },
            { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " }
        };

        /// <summary>
        /// Arithmetic, LIKE and other nodes missing from this switch throw NotSupportedException
        /// instead of being translated.
        /// </summary>
        private object Valor(DbExpression e)
        {
            switch (e)
            {
                case DbVariableReferenceExpression variable:
                    return variables[variable.VariableName];
                case DbPropertyExpression propiedad:
                    return ((Dictionary<string, object>)Valor(propiedad.Instance))[propiedad.Property.Name];
                case DbConstantExpression constante:
                    var parametro = Parametro("p" + Parametros.Count, constante.ResultType, constante.Value);
                    Parametros.Add(parametro);
                    return "@" + parametro.ParameterName;
                case DbParameterReferenceExpression referencia:
                    return "@" + referencia.ParameterName;
                case DbNullExpression _:
                    return "CAST(NULL AS " + TipoStore(e.ResultType) + ")";
                case DbBinaryExpression binaria:
                    return "(" + Sql(binaria.Left) + Operadores[e.ExpressionKind] + Sql(binaria.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Sql(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Sql(isNull.Argument) + " IS NULL)";
                case DbIsEmptyExpression isEmpty:
                    return "(NOT EXISTS (" + Relacion(isEmpty.Argument).Sql + "))";
                case DbCastExpression cast:
                    return "CAST(" + Sql(cast.Argument) + " AS " + TipoStore(cast.ResultType) + ")";
                case DbCaseExpression caso:
                    return "(CASE" + string.Concat(caso.When.Select((w, i) => " WHEN " + Sql(w) + " THEN " + Sql(caso.Then[i]))) + " ELSE " + Sql(caso.Else) + " END)";
                case DbNewInstanceExpression nuevo:
                    var miembros = ((StructuralType)nuevo.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                    var registro = new Dictionary<string, object>();
                    for (int i = 0; i < miembros.Count; i++)
                    {
                        registro[miembros[i].Name] = Valor(nuevo.Arguments[i]);
                    }
                    return registro;
                case DbFunctionExpression funcion:
                    return Funcion(funcion.Function.Name, funcion.Arguments.Select(Sql).ToList());
                default:
                    throw new NotSupportedException("Expresión no soportada: " + e.ExpressionKind);
            }
        }

        /// <summary>
        /// Only four canonical functions are translated; any other, such as ToLower, Trim or Day,
        /// throws NotSupportedException rather than mapping to PostgreSQL as the real provider
        /// does.
        /// </summary>
        private static string Funcion(string nombre, List<string> args)
        {
            switch (nombre)
            {
                case "Concat":
                    return "(CAST(" + args[0] + " AS text) || CAST(" + args[1] + " AS text))";
                case "IndexOf":
                    return "STRPOS(" + args[1] + ", " + args[0] + ")";
                case "Year":
                case "Month":
                    return "CAST(EXTRACT(" + nombre.ToUpperInvariant() + " FROM " + args[0] + ") AS integer)";
                default:
                    throw new NotSupportedException("Función no soportada: " + nombre);
            }
        }
    }
}
