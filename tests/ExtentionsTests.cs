/*
 * Checks the extension helpers: float rounding, fresh enum value arrays, random picks from a list,
 * and the debug text for byte-keyed dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using Obravel.Extentions;
using Xunit;

[Collection("Static settings")]
public class ExtentionsTests
{
    enum Colour { Red, Green, Blue }

    [Fact]
    public void RoundGivesZeroForNonPositiveAndAtLeastOneOtherwise()
    {
        // Zero, negative and NaN give 0, 0.3 is raised to 1, 2.5 gives 2 and 3.6 gives 4.
        Assert.Equal(new[] { 0, 0, 0, 1, 2, 4 }, new[] { 0f, -1.5f, float.NaN, 0.3f, 2.5f, 3.6f }.Select(f => f.Round()));
    }

    [Fact]
    public void ElementsListsEveryValueInAFreshArray()
    {
        var first = EnumExt.Elements<Colour>();
        Assert.Equal(new[] { Colour.Red, Colour.Green, Colour.Blue }, first);
        // Changing the returned array must not change what the next call returns.
        first[0] = Colour.Blue;
        Assert.Equal(Colour.Red, EnumExt.Elements<Colour>()[0]);
    }

    [Fact]
    public void RandomElementPicksItemsOfTheList()
    {
        var list = new List<int> { 1, 2, 3, 4, 5 };
        Assert.Contains(list.RandomElement(), list);
        Assert.Single(list.RandomElement(1));
        for (var i = 0; i < 20; i++)
            Assert.Equal(4, list.RandomElement(4).Intersect(list).Count());
        Assert.Equal(list, list.RandomElement(5));
        // Asking for as many or more items than the list holds returns the whole list in its
        // order.
        Assert.Equal(list, list.RandomElement(9));
    }

    [Fact]
    public void ToDebugStringWritesByteKeysAndNestedValues()
    {
        var text = new Dictionary<byte, object>
        {
            { 7, "seven" },
            { 8, new Dictionary<byte, object> { { 1, 2 } } },
            { 9, new[] { 3, 4 } }
        }.ToDebugString("P - ");
        // Each entry is written as {key|key = value}, nested dictionaries are written the same
        // way, and array items are separated by spaces.
        Assert.StartsWith("P - {", text);
        Assert.Contains("{7|7 = seven}", text);
        Assert.Contains("{1|1 = 2}", text);
        Assert.Contains("{9|9 = {3 4 ", text);
    }
}
