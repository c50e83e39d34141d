/*
 * Checks the storage layer: storage keys and their compact bytes, record encoding, and Storage's
 * load, cache, set and remove path, down to enum grids. Each test gets its own in-memory
 * persistence and cache at version 3, installed in the constructor, so no state carries over
 * between tests. ReadableRow and BytesKey expose protected members and constructors so the tests
 * can reach them.
 */
using System;
using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Xunit;

public class BytesKey : StorageKey
{
    public BytesKey(params byte[] bytes) : base(bytes) { }
}

public class ReadableRow : FruitRow
{
    public byte[] Encoded { get { return Bytes; } }
    public T Read<T>(int index) { return Get<T>(index); }
    public object ReadAs(int index, BaseDataType type) { return GetObject(index, type); }
}

[Collection("Static settings")]
public class StorageTests
{
    readonly CapturingLog _log = CapturingLog.Install();
    readonly MemoryPersistence _persistence = new MemoryPersistence();
    readonly MemoryInstanceCache _cache = new MemoryInstanceCache();

    public StorageTests()
    {
        Storage.Persistence = _persistence;
        Storage.InstanceCache = _cache;
        Storage.Version = 3;
    }

    static byte[] RowBytes(int weight, string colour)
    {
        // Encodes with the same column types FruitRow reads.
        return Methods.ToByteArray(new FruitRow().BaseDataTypes, new object[] { weight, colour });
    }

    [Fact]
    public void KeysAndTheirCompactBytesGiveEachOther()
    {
        // 513 is 1 + 2 * 256, so the bytes run low byte first, and zero has no bytes at all.
        Assert.Equal("Key = 513, bytes=[1, 2]", new StorageKey(513).ToStringFull());
        Assert.Equal("Key = 0, bytes=[]", new StorageKey(0).ToStringFull());
        Assert.Equal(513, new BytesKey(1, 2).Key);
        Assert.Equal("Plum", new FruitKey(Fruit.Plum).ToViewString());
    }

    [Fact]
    public void EqualKeysNeedEqualNumbersAndRuntimeTypes()
    {
        // A trailing zero byte does not change the number, so these keys are equal.
        Assert.Equal(new BytesKey(1, 2), new BytesKey(1, 2, 0));
        Assert.NotEqual(new StorageKey(513), new StorageKey(514));
        // The same number under a different runtime type is not equal.
        Assert.False(new StorageKey(513).Equals(new BytesKey(1, 2)));
        // Nine bytes are more than the number can hold, so reading Key throws.
        Assert.Throws<Exception>(() => new BytesKey(new byte[9]).Key);
    }

    [Fact]
    public void RecordsTurnObjectsIntoBytesAndBack()
    {
        var written = new ReadableRow();
        Assert.True(written.Init(new object[] { 10, "red" }));
        var read = new ReadableRow();
        Assert.True(read.Init(written.Encoded));
        Assert.Equal(new object[] { 10, "red" }, read.Data);
        Assert.Equal("red", read.Read<string>(1));
        // The text pairs each column description with its value.
        Assert.Equal("\"Weight\" = 10; \"Colour\" = red; ", read.ToString());
    }

    [Fact]
    public void RecordsRefuseEmptyInputAndWrongTypes()
    {
        var row = new ReadableRow();
        Assert.False(row.Init(new byte[0]));
        Assert.False(row.Init((object[])null));
        // A grid given null bytes still succeeds, unlike a row given empty input.
        Assert.True(new FruitGrid().Init((byte[])null));
        Assert.Equal(new object[] { 0, "" }, row.GetDefaultValues);
        Assert.True(row.Init(new object[] { 10, "red" }));
        // Reading the int column as a string gives null and logs one error.
        Assert.Null(row.ReadAs(0, BaseLibrary.String));
        Assert.Single(_log.Lines, line => line.StartsWith("error Incorrect storage type"));
    }

    [Fact]
    public void StoreLoadsThroughThePersistenceAndCachesForTheVersion()
    {
        var key = new StorageKey(42);
        Storage.Set(key, RowBytes(10, "red"));
        var row = Storage.Get<FruitRow>(key);
        Assert.Equal(new object[] { 10, "red" }, row.Data);
        BaseStorageItem cached;
        Assert.True(_cache.TryGetInstance(key, Storage.Version, out cached));
        // A new but equal key finds the cached instance.
        Assert.Same(row, Storage.Get<FruitRow>(new StorageKey(42)));
        Storage.Set(key, RowBytes(11, "blue"));
        // Setting the key again is seen by the next Get, so the old cached row is not returned.
        Assert.Equal(new object[] { 11, "blue" }, Storage.Get<FruitRow>(key).Data);
    }

    [Fact]
    public void MissingDataGivesUncachedDefaultsAndRemoveTakesTheKeyOut()
    {
        var empty = Storage.Get<FruitRow>(new StorageKey(7));
        Assert.Equal(new object[] { 0, "" }, empty.Data);
        // Defaults for a missing key are not cached, so each Get builds a new row.
        Assert.NotSame(empty, Storage.Get<FruitRow>(new StorageKey(7)));

        Storage.Set(new Dictionary<long, object> { { 8, RowBytes(10, "red") } });
        Assert.Equal(new object[] { 10, "red" }, Storage.Get<FruitRow>(new StorageKey(8)).Data);
        Storage.Remove(new long[] { 8 });
        BaseStorageItem cached;
        // Remove clears the key from both the cache and the persistence.
        Assert.False(_cache.TryGetInstance(new StorageKey(8), Storage.Version, out cached));
        Assert.Null(_persistence.LoadKey(new StorageKey(8), Storage.Version));
    }

    [Fact]
    public void EnumGridLoadsOneRowPerValueUnderItsKey()
    {
        Storage.Set(new FruitKey(Fruit.Pear), RowBytes(25, "green"));
        var values = Storage.Get<FruitGrid>(new StorageKey(100)).Values;
        // The grid has a row for every Fruit value in declaration order, and rows without data
        // keep their defaults.
        Assert.Equal(new[] { Fruit.Apple, Fruit.Pear, Fruit.Plum }, values.Keys);
        Assert.Equal(new object[] { 25, "green" }, values[Fruit.Pear].Data);
        Assert.Equal(new object[] { 0, "" }, values[Fruit.Apple].Data);

        // A row of another type in the cache fails the first load, which is then retried whole.
        _cache.Add(new FruitKey(Fruit.Plum), Storage.Version, new FruitGrid());
        var grid = Storage.Get<FruitGrid>(new StorageKey(101));
        // Get returned without error, so the rows are loaded on the first read of Values.
        Assert.ThrowsAny<Exception>(() => grid.Values);
        _cache.TryRemove(new FruitKey(Fruit.Plum));
        Assert.Equal(3, grid.Values.Count);
    }
}
