/*
 * These tests call one shared DB.fun instance directly and compare its string and byte results
 * with expectations built by hand. Only the last test reaches the database, through Site.Db(), and
 * it runs a generate_series query so that its rows are known in advance.
 */
using System.Linq;
using System.Text;
using Xunit;

// Rules of DB.fun: SQL quoting, the e-invoice QR encoding, and reading a query's rows from the database.
public class FunRulesTests
{
    readonly DB.fun fun = new DB.fun();

    [Fact]
    public void CastStrin_quotes_a_text_and_doubles_its_quotes()
    {
        Assert.Equal("'abc'", fun.CastStrin("abc"));
        Assert.Equal("'O''Brien''s'", fun.CastStrin("O'Brien's"));
        // A lone quote is doubled to two quotes and then wrapped in the outer pair, which gives
        // four quote characters in all.
        Assert.Equal("''''", fun.CastStrin("'"));
    }

    [Fact]
    public void castLongToStrin_makes_a_quoted_sql_list()
    {
        Assert.Equal("'1','22','-3'", fun.castLongToStrin(new long[] { 1, 22, -3 }));
    }

    [Fact]
    public void TLV_writes_tag_length_and_utf8_value()
    {
        // The length byte counts UTF-8 bytes, not characters. Each of these four Arabic letters
        // takes two bytes, so seller[1] is 8.
        byte[] seller = fun.TLV(1, "شركة");
        byte[] utf8 = Encoding.UTF8.GetBytes("شركة");
        Assert.Equal(1, seller[0]);
        Assert.Equal(utf8.Length, seller[1]);
        Assert.Equal(utf8, seller.Skip(2));
    }

    [Fact]
    public void append_bytes_joins_the_tlv_fields_in_order()
    {
        byte[] qr = fun.append_bytes(fun.TLV(1, "A"), fun.TLV(2, "300"));
        // The second field follows the first with no separator: tag 2, length 3, then '3', '0',
        // '0'.
        Assert.Equal(new byte[] { 1, 1, (byte)'A', 2, 3, (byte)'3', (byte)'0', (byte)'0' }, qr);
    }

    [Fact]
    public void excute_query_list_returns_every_row_of_a_query()
    {
        var rows = Site.Db().excute_query_list("select n, n * 2 from generate_series(1, 3) n");
        // Each row is indexed by column: r[0] is n and r[1] is n * 2.
        Assert.Equal(new[] { "1:2", "2:4", "3:6" }, rows.Select(r => r[0] + ":" + r[1]));
    }
}
