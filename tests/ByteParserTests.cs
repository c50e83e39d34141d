/*
 * Checks the byte parser: every type in the base library round-trips through bytes in one call,
 * float arrays show and parse back under a culture with a comma separator, short or null input
 * reads back as defaults, and a value of the wrong type is reported by its index.
 * ReadableFloatArray makes the float array's protected text conversions callable from the tests.
 */
using System;
using System.Globalization;
using System.Linq;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Xunit;

public class ReadableFloatArray : FloatArrayDataType
{
    /// <summary>
    /// Exposes the protected text forms so the culture test can call them.
    /// </summary>
    public string Show(float[] data) { return ToViewString(data); }
    public float[] Parse(string value) { return CustomParse(value); }
}

public class ByteParserTests
{
    [Fact]
    public void AllTwelveTypesRoundTrip()
    {
        var description = new BaseDataType[]
        {
            BaseLibrary.Boolean, BaseLibrary.Byte, BaseLibrary.SByte, BaseLibrary.Short, BaseLibrary.UShort, BaseLibrary.Int,
            BaseLibrary.Float, BaseLibrary.String, BaseLibrary.ByteArray, BaseLibrary.ShortArray, BaseLibrary.IntArray, BaseLibrary.FloatArray
        };
        var values = new object[]
        {
            true, (byte)200, (sbyte)-5, (short)-300, (ushort)60000, -70000,
            1.5f, "text", new byte[] { 1, 2 }, new short[] { -1, 2 }, new[] { 3, -4 }, new[] { 0.5f, -2f }
        };
        // The values are encoded and decoded in one sequence, so each type must read back the same
        // number of bytes it wrote.
        Assert.Equal(values, Methods.ToObjects(description, Methods.ToByteArray(description, values)));
    }

    [Fact]
    public void FloatArraysShowAndParseBackUnderACommaCulture()
    {
        // The culture is kept and restored in finally, since changing it would leak into other
        // tests on the same thread.
        var culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        try
        {
            var floats = new ReadableFloatArray();
            Assert.Equal(new[] { 0.5f, -2f }, floats.Parse(floats.Show(new[] { 0.5f, -2f })));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ShortOrNullBytesGiveDefaults()
    {
        var description = new BaseDataType[] { BaseLibrary.Int, BaseLibrary.IntArray, BaseLibrary.String };
        var bytes = Methods.ToByteArray(description, new object[] { 7, new[] { 1, 2 }, "x" });
        // With the bytes cut to eight, the leading 7 still reads back while the array and string
        // come back as their empty defaults.
        Assert.Equal(new object[] { 7, new int[0], "" }, Methods.ToObjects(description, bytes.Take(8).ToArray()));
        Assert.Equal(new object[] { 0, new int[0], "" }, Methods.ToObjects(description, null));
    }

    [Fact]
    public void WrongTypeThrowsNamingItsIndex()
    {
        var description = new BaseDataType[] { BaseLibrary.Int, BaseLibrary.String };
        // The second value is an int where a string is described, so the message names index 1.
        var e = Assert.Throws<Exception>(() => Methods.ToByteArray(description, new object[] { 1, 2 }));
        Assert.Contains("description[1]", e.Message);
    }
}
