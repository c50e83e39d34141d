// A game client's use of the parts. Its BaseOperation.RequestAction stands in for the game server,
// and MemoryPersistence and MemoryInstanceCache stand in for the game's store.
using System;
using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;
using Obravel.Operations.DataTransferObjects;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Types;
using Obravel.Storage;

// Sets up the static logger and store, fills two fruit rows and prints the fruit grid, then sends
// one buy request through a fake server that answers at once. The Storage settings must be set
// before the first Storage.Set or Get, since both read them. The store classes below keep each
// entry with the version it was saved under and hand it back only for that same version.
// BuyOperation, ShopOperations and the request, response and DTO classes tie each byte code to one
// property: code 1 is the item sent, code 2 is the price returned and code 3 is the coins left.
Log.Logger = new ConsoleLog();
Log.Level = LogLevel.All;
Storage.Persistence = new MemoryPersistence();
Storage.InstanceCache = new MemoryInstanceCache();
Storage.Version = 1;

// Plum is left without data, so its row shows the defaults.
var rowTypes = new FruitRow().BaseDataTypes;
// FruitKey(Apple) has the bytes [1, 0], which read low byte first give Key 1; Pear gives 1 + 1 *
// 256 = 257.
Storage.Set(new FruitKey(Fruit.Apple), Methods.ToByteArray(rowTypes, new object[] { 10, "red" }));
Storage.Set(new FruitKey(Fruit.Pear), Methods.ToByteArray(rowTypes, new object[] { 25, "green" }));
// Key 100 is the grid's own key, while its rows are read under the FruitKey of each Fruit value,
// so Apple and Pear show the data set above.
foreach (var row in Storage.Get<FruitGrid>(new StorageKey(100)).Values)
    Console.WriteLine("{0}: {1}", row.Key, row.Value);

var buy = new BuyOperation();
var operations = new ShopOperations(buy);
// The fake server answers synchronously, inside SendRequest, so the handlers below run before
// SendRequest returns.
BaseOperation.RequestAction = (code, parameters, isEncrypted) =>
{
    BaseOperation operation;
    // An unregistered code makes the send report false and no reply is made.
    if (!operations.TryGetOperation(code, out operation))
        return false;
    // Parameter 1 is BuyRequest.Item; for "Apple" the price is 5 * 5 = 25, leaving 100 - 25 = 75
    // coins under code 3.
    var price = ((string)parameters[1]).Length * 5;
    operation.OnOperationResponse(new CustomOperationResponse(code, 0,
        new Dictionary<byte, object> { { 2, price }, { 3, 100 - price } }));
    return true;
};
// The post-process handler gets the WalletDTO read from the same reply, after the response
// handler, and it runs on failed replies as well.
buy.OnPostProcessHandler = wallet => Console.WriteLine("Post-processed: {0}", wallet);
buy.SendRequest(response => Console.WriteLine("Reply: {0}", response), new BuyRequest { Item = "Apple" },
    returnCode => Console.WriteLine("Failed: {0}", returnCode));

/// <summary>
/// Writes each log level to the console with its own prefix.
/// </summary>
public class ConsoleLog : ILog
{
    public void LogDebug(string text) { Console.WriteLine("[debug] " + text); }
    public void Log(string text) { Console.WriteLine("[info] " + text); }
    public void LogWarning(string text) { Console.WriteLine("[warn] " + text); }
    public void LogError(string text) { Console.WriteLine("[error] " + text); }
}

public class MemoryPersistence : IStoragePersistence
{
    /// <summary>
    /// Each key maps to the version it was saved under, paired with the saved bytes.
    /// </summary>
    readonly Dictionary<StorageKey, KeyValuePair<int, byte[]>> _data = new Dictionary<StorageKey, KeyValuePair<int, byte[]>>();

    public byte[] LoadKey(StorageKey key, int version)
    {
        KeyValuePair<int, byte[]> saved;
        // Returns null both when the key is missing and when it was saved under another version,
        // so a version change hides the old data.
        return _data.TryGetValue(key, out saved) && saved.Key == version ? saved.Value : null;
    }

    /// <summary>
    /// Saving again overwrites the bytes and the version.
    /// </summary>
    public void SaveKey(StorageKey key, int version, byte[] data) { _data[key] = new KeyValuePair<int, byte[]>(version, data); }
    public void Remove(StorageKey key) { _data.Remove(key); }
    public void Clear() { _data.Clear(); }
}

public class MemoryInstanceCache : IStorageInstanceCache
{
    /// <summary>
    /// Holds one instance per key, paired with the version it was cached for.
    /// </summary>
    readonly Dictionary<StorageKey, KeyValuePair<int, BaseStorageItem>> _items = new Dictionary<StorageKey, KeyValuePair<int, BaseStorageItem>>();

    public bool TryGetInstance(StorageKey key, int version, out BaseStorageItem obj)
    {
        KeyValuePair<int, BaseStorageItem> cached;
        // An instance cached under another version counts as a miss.
        obj = _items.TryGetValue(key, out cached) && cached.Key == version ? cached.Value : null;
        return obj != null;
    }

    public BaseStorageItem Add(StorageKey key, int version, BaseStorageItem item)
    {
        // Adding an existing key replaces the cached instance; the same item is returned so the
        // caller can use it directly.
        _items[key] = new KeyValuePair<int, BaseStorageItem>(version, item);
        return item;
    }

    public bool TryRemove(StorageKey key) { return _items.Remove(key); }
    public void Clear() { _items.Clear(); }
}

public enum Fruit { Apple, Pear, Plum }

public class FruitKey : GridStorageKey<Fruit>
{
    public FruitKey() { }
    // The first byte names the grid, the second the row.
    public FruitKey(Fruit fruit) : base(1, (byte)fruit) { }

    /// <summary>
    /// Shifting out the low grid byte leaves the row byte: Pear's Key 257 &gt;&gt; 8 = 1, which is
    /// Fruit.Pear.
    /// </summary>
    protected override Fruit GetInnerKey { get { return (Fruit)(Key >> 8); } }
}

public class FruitRow : GridRowStorageItem
{
    /// <summary>
    /// Column types in storage order, so a row is encoded as an int then a string.
    /// </summary>
    protected override IList<BaseDataType> BaseDataTypesSource
    {
        get { return new BaseDataType[] { BaseLibrary.Int, BaseLibrary.String }; }
    }

    /// <summary>
    /// Column names, matched by index to the types above and used when a row is printed.
    /// </summary>
    protected override string[] DescriptionSource { get { return new[] { "Weight", "Colour" }; } }
}

public class FruitGrid : EnumKeyGSI<Fruit, FruitRow, FruitKey>
{
}

public enum ShopCode : byte { Buy = 1 }

public enum ShopError : short { None = 0 }

public class BuyRequest : BaseRequest
{
    /// <summary>
    /// Code 1 is the key the request dictionary holds the item under.
    /// </summary>
    [DataMember(Code = 1)] public string Item { get; set; }
}

public class BuyResponse : BaseResponse
{
    [DataMember(Code = 2)] public int Price { get; set; }
}

public class WalletDTO : BaseDTO
{
    /// <summary>
    /// Optional, so a reply without code 3 leaves Coins at 0.
    /// </summary>
    [DataMember(Code = 3, IsOptional = true)] public int Coins { get; set; }
}

/// <summary>
/// The type arguments bind the request, response, code and error enums and the DTO handed to the
/// post-process handler; CodeType makes the operation's code 1.
/// </summary>
public class BuyOperation : BaseOperation<BuyRequest, BuyResponse, ShopCode, ShopError, WalletDTO>
{
    protected override ShopCode CodeType { get { return ShopCode.Buy; } }
    protected override ShopError ErrorCodeType { get { return ShopError.None; } }
}

public class ShopOperations : BaseOperations
{
    public ShopOperations(BuyOperation buy)
    {
        Add(buy);
        // Runs after Add so that every code in OperationCodes can be checked; a listed code with
        // no operation gets an error logged.
        ValidateOperations();
    }

    protected override IEnumerable<byte> OperationCodes { get { return new[] { (byte)ShopCode.Buy }; } }
}
