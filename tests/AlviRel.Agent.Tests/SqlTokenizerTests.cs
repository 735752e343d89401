/*
 * Checks what SQLTokenizer makes of single statements: the reduced text, in which every literal
 * becomes "?" and all other text keeps its spelling, and the statement type taken from the first
 * keyword. A statement that starts with no recognised keyword has a null type. Each case builds a
 * fresh tokenizer from one statement and reads one result from it.
 */
using com.alvirel.ee.util.sql;
using Xunit;

namespace AlviRel.Agent.Tests
{
    /// <summary>
    /// SQL reduction: literal values are masked with "?" so statements that differ only in their
    /// values reduce to the same text; everything else keeps its original spelling.
    /// </summary>
    public class SqlTokenizerTests
    {
        /// <summary>
        /// Builds a new tokenizer on every call, so no state carries from one case to the next.
        /// </summary>
        private static string Reduce(string sql)
        {
            return new SQLTokenizer(sql).getReducedString();
        }

        /// <summary>
        /// The third case shows that a doubled quote inside 'it''s' stays part of one literal, and
        /// that the sign in 1E-5 belongs to the number, so each value becomes a single "?". A
        /// leading-dot number such as .5 and hex such as 0x1F are masked too.
        /// </summary>
        [Theory]
        [InlineData("select * from t where name = 'Bob'", "select * from t where name = ?")]
        [InlineData("select * from t where id = 42", "select * from t where id = ?")]
        [InlineData("update t set a = 'it''s', b = 3.25 where c = 1E-5", "update t set a = ?, b = ? where c = ?")]
        [InlineData("select * from t where x = 0x1F", "select * from t where x = ?")]
        [InlineData("select .5 from dual", "select ? from dual")]
        public void LiteralsAreMasked(string sql, string expected)
        {
            Assert.Equal(expected, Reduce(sql));
        }

        /// <summary>
        /// Double-quoted and bracketed names, dotted names, and @ and : parameters are not
        /// literals, so the reduced text must equal the input character for character, letter case
        /// included.
        /// </summary>
        [Theory]
        [InlineData("select col1, t2.col from tab2 t2")]
        [InlineData("select \"Name\", [Order Id] from [dbo].[Orders] where x = @p1")]
        [InlineData("exec dbo.sp_get :name")]
        public void IdentifiersParametersAndCaseAreKept(string sql)
        {
            Assert.Equal(sql, Reduce(sql));
        }

        [Fact]
        public void MinusStaysAnOperator()
        {
            // The minus after the identifier a is kept as an operator. Only the 1 is masked,
            // giving "a-?", so the minus is not read into a negative number.
            Assert.Equal("select a-? from t", Reduce("select a-1 from t"));
        }

        [Fact]
        public void UnclosedStringIsMaskedToTheEnd()
        {
            // An unterminated quote runs to the end of the input and is masked as one literal
            // rather than raising an error.
            Assert.Equal("select ?", Reduce("select 'abc"));
        }

        [Fact]
        public void StatementsDifferingOnlyInValuesReduceAlike()
        {
            // Both statements reduce to "insert into t values (?, ?)", so they count as the same
            // statement.
            Assert.Equal(Reduce("insert into t values (1, 'a')"), Reduce("insert into t values (27, 'zz')"));
        }

        /// <summary>
        /// Leading spaces and an opening parenthesis are skipped before the keyword, keywords match
        /// in any case, and a WITH clause counts as a query. Exec and call are both callable, and
        /// create and truncate are both DDL.
        /// </summary>
        [Theory]
        [InlineData("select 1", SQLTokenizer.StatementType.QUERY)]
        [InlineData("  (SELECT a FROM t) union (select b from u)", SQLTokenizer.StatementType.QUERY)]
        [InlineData("with x as (select 1) select * from x", SQLTokenizer.StatementType.QUERY)]
        [InlineData("insert into t values (1)", SQLTokenizer.StatementType.INSERT)]
        [InlineData("Update t set a = 1", SQLTokenizer.StatementType.UPDATE)]
        [InlineData("delete from t", SQLTokenizer.StatementType.DELETE)]
        [InlineData("exec proc", SQLTokenizer.StatementType.CALLABLE)]
        [InlineData("call proc()", SQLTokenizer.StatementType.CALLABLE)]
        [InlineData("create table t (a int)", SQLTokenizer.StatementType.DDL)]
        [InlineData("truncate table t", SQLTokenizer.StatementType.DDL)]
        public void StatementTypeComesFromTheFirstKeyword(string sql, SQLTokenizer.StatementType expected)
        {
            Assert.Equal(expected, new SQLTokenizer(sql).getStatementType());
        }

        /// <summary>
        /// Merge is not a mapped keyword, and a quoted literal or empty text has no first keyword
        /// at all, so each of these gives null.
        /// </summary>
        [Theory]
        [InlineData("merge into t using u on (1=1)")]
        [InlineData("'select'")]
        [InlineData("")]
        public void OtherStatementsHaveNoType(string sql)
        {
            Assert.Null(new SQLTokenizer(sql).getStatementType());
        }
    }
}
