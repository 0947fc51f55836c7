// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// the text rewrites PostgreSQL can't do on its side, and the spellings used to restore result column names.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Rewrites T-SQL text for PostgreSQL token by token, and after a fill maps result column names
    /// that PostgreSQL lower-cased back to the query's spelling. Only the constructs handled in
    /// Translate are rewritten. All other T-SQL goes to PostgreSQL as written, so it runs only
    /// where the server itself accepts that syntax.
    /// </summary>
    internal static class TSqlTranslator
    {
        private enum Kind { Space, String, Bracket, Quoted, Comment, Ident, Number, Punct }

        private struct Token
        {
            public Kind Kind;
            public string Text;   // source text
            public string Value;  // string literal without N prefix; bracketed name unescaped
        }

        private static readonly Regex SimpleName = new Regex("^[A-Za-z0-9_]+$");

        // Tokens: strings '…' and N'…' ('' escapes), [names] (]] escapes), "names", -- and /* */
        // comments, identifiers (also @var, #tmp), numbers, whitespace runs, single other chars.
        private static List<Token> Tokenize(string sql)
        {
            var list = new List<Token>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                int start = i;
                Kind kind;
                string value = null;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(sql[i])) i++;
                    kind = Kind.Space;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    int quote = c == '\'' ? i : i + 1;
                    i = SkipQuoted(sql, quote, '\'');
                    kind = Kind.String;
                    value = sql.Substring(quote, i - quote);
                }
                else if (c == '[')
                {
                    int end = sql.IndexOf(']', i + 1);
                    while (end >= 0 && end + 1 < n && sql[end + 1] == ']') end = sql.IndexOf(']', end + 2);
                    i = end < 0 ? n : end + 1;
                    kind = Kind.Bracket;
                    value = sql.Substring(start + 1, Math.Max(0, i - start - 2)).Replace("]]", "]");
                }
                else if (c == '"')
                {
                    i = SkipQuoted(sql, i, '"');
                    kind = Kind.Quoted;
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    kind = Kind.Comment;
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                        else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (depth > 0 && i < n);
                    kind = Kind.Comment;
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    kind = Kind.Ident;
                }
                else if (char.IsDigit(c))
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    kind = Kind.Number;
                }
                else
                {
                    i++;
                    kind = Kind.Punct;
                }
                list.Add(new Token { Kind = kind, Text = sql.Substring(start, i - start), Value = value });
            }
            return list;
        }

        // Index just past the closing quote; a doubled quote is an escape.
        private static int SkipQuoted(string sql, int i, char q)
        {
            i++;
            while (i < sql.Length)
            {
                if (sql[i] == q)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == q) { i += 2; continue; }
                    return i + 1;
                }
                i++;
            }
            return i;
        }

        // Index of the next token at or after i that is not whitespace, or -1.
        private static int Next(List<Token> t, int i)
        {
            while (i < t.Count && t[i].Kind == Kind.Space) i++;
            return i < t.Count ? i : -1;
        }

        private static bool Is(List<Token> t, int i, Kind kind, string text)
        {
            return i >= 0 && i < t.Count && t[i].Kind == kind
                && (text == null || string.Equals(t[i].Text, text, StringComparison.OrdinalIgnoreCase));
        }

        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            var t = Tokenize(sql);
            var sb = new StringBuilder(sql.Length + 16);
            for (int i = 0; i < t.Count; i++)
            {
                Token tok = t[i];
                switch (tok.Kind)
                {
                    case Kind.String: // N'x' -> 'x'
                        sb.Append(tok.Value);
                        break;
                    case Kind.Bracket: // [Simple_1] -> "simple_1", any other [...] -> "..."
                        // Unlike SQL Server, where brackets only delimit, a simple bracketed name
                        // is lower-cased to match PostgreSQL's folding of unquoted names. Any
                        // other bracketed name becomes a quoted, case-sensitive PostgreSQL
                        // identifier, so its case must match the stored name exactly.
                        sb.Append('"')
                          .Append(SimpleName.IsMatch(tok.Value) ? tok.Value.ToLowerInvariant() : tok.Value.Replace("\"", "\"\""))
                          .Append('"');
                        break;
                    case Kind.Ident:
                        int end, arg;
                        if (string.Equals(tok.Text, "master", StringComparison.OrdinalIgnoreCase)
                            && Is(t, i + 1, Kind.Punct, ".") && Is(t, i + 2, Kind.Punct, ".")
                            && Is(t, i + 3, Kind.Ident, "spt_values")) // master..spt_values -> master.spt_values
                        {
                            sb.Append(tok.Text).Append('.').Append(t[i + 3].Text);
                            i += 3;
                        }
                        else if (string.Equals(tok.Text, "CONVERT", StringComparison.OrdinalIgnoreCase)
                                 && (end = MatchConvert(t, i, out arg)) > 0) // CONVERT(varchar(n), -> convert_varchar(n,
                        {
                            // Only CONVERT with varchar(n) and a following argument is rewritten,
                            // e.g. CONVERT(varchar(10), d, 120) becomes convert_varchar(10, d,
                            // 120); CONVERT(nvarchar(10), d) or CONVERT(varchar, d) reaches
                            // PostgreSQL unchanged.
                            sb.Append("convert_varchar(").Append(t[arg].Text).Append(',');
                            i = end;
                        }
                        else if ((string.Equals(tok.Text, "DATEADD", StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(tok.Text, "DATEDIFF", StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(tok.Text, "DATEPART", StringComparison.OrdinalIgnoreCase))
                                 && (end = MatchDatePart(t, i, out arg)) > 0) // DATEADD(part, -> dateadd('part',
                        {
                            // For example, DATEADD(day, 1, d) becomes dateadd('day', 1, d). A
                            // datepart given in a variable, as in DATEADD(@p, 1, d), is not
                            // matched and passes through unchanged.
                            sb.Append(tok.Text.ToLowerInvariant()).Append("('").Append(t[arg].Text).Append("',");
                            i = end;
                        }
                        else sb.Append(tok.Text);
                        break;
                    default:
                        sb.Append(tok.Text);
                        break;
                }
            }
            return sb.ToString();
        }

        // CONVERT ( varchar ( n ) ,  → index of the comma (num: index of n), else -1.
        private static int MatchConvert(List<Token> t, int i, out int num)
        {
            num = -1;
            int p = Next(t, i + 1);
            if (!Is(t, p, Kind.Punct, "(")) return -1;
            p = Next(t, p + 1);
            if (!Is(t, p, Kind.Ident, "varchar")) return -1;
            p = Next(t, p + 1);
            if (!Is(t, p, Kind.Punct, "(")) return -1;
            p = Next(t, p + 1);
            if (!Is(t, p, Kind.Number, null)) return -1;
            num = p;
            p = Next(t, p + 1);
            if (!Is(t, p, Kind.Punct, ")")) return -1;
            p = Next(t, p + 1);
            return Is(t, p, Kind.Punct, ",") ? p : -1;
        }

        // DATEADD ( ident ,  → index of the comma (part: index of ident), else -1.
        private static int MatchDatePart(List<Token> t, int i, out int part)
        {
            part = -1;
            int p = Next(t, i + 1);
            if (!Is(t, p, Kind.Punct, "(")) return -1;
            p = Next(t, p + 1);
            if (!Is(t, p, Kind.Ident, null) || t[p].Text[0] == '@' || t[p].Text[0] == '#') return -1;
            part = p;
            p = Next(t, p + 1);
            return Is(t, p, Kind.Punct, ",") ? p : -1;
        }

        // For a result column name, the spelling it has in the query text, or null to keep it.
        // Identifiers and bracketed names count, compared ignoring case. A name that follows AS wins;
        // otherwise a column already spelled like some token stays, else the first spelling is used.
        // A name the adapter made unique with a number ("x1") keeps the number.
        public static Func<string, string> ColumnSpelling(string sql)
        {
            var exact = new HashSet<string>(StringComparer.Ordinal);
            var alias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var first = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var t = Tokenize(sql ?? "");
            int prev = -1;
            for (int i = 0; i < t.Count; i++)
            {
                Token tok = t[i];
                if (tok.Kind == Kind.Space || tok.Kind == Kind.Comment) continue;
                string name = tok.Kind == Kind.Bracket ? tok.Value
                    : tok.Kind == Kind.Ident && tok.Text[0] != '@' ? tok.Text : null;
                if (!string.IsNullOrEmpty(name))
                {
                    exact.Add(name);
                    if (!first.ContainsKey(name)) first[name] = name;
                    if (Is(t, prev, Kind.Ident, "AS") && !alias.ContainsKey(name)) alias[name] = name;
                }
                prev = i;
            }
            Func<string, string> spell = n =>
            {
                string s;
                if (alias.TryGetValue(n, out s)) return s;
                if (exact.Contains(n)) return n;
                return first.TryGetValue(n, out s) ? s : null;
            };
            return n =>
            {
                string s = spell(n);
                if (s == null)
                {
                    string bare = n.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                    if (bare.Length < n.Length && bare.Length > 0 && (s = spell(bare)) != null) s += n.Substring(bare.Length);
                }
                return s == n ? null : s;
            };
        }
    }
}
