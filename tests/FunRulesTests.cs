using System.Linq;
using System.Text;
using Xunit;

// Rules of DB.fun that need no database: SQL quoting and the e-invoice QR encoding.
public class FunRulesTests
{
    readonly DB.fun fun = new DB.fun();

    [Fact]
    public void CastStrin_quotes_a_text_and_doubles_its_quotes()
    {
        Assert.Equal("'abc'", fun.CastStrin("abc"));
        Assert.Equal("'O''Brien''s'", fun.CastStrin("O'Brien's"));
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
        Assert.Equal(new byte[] { 1, 1, (byte)'A', 2, 3, (byte)'3', (byte)'0', (byte)'0' }, qr);
    }
}
