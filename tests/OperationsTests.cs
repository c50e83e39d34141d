/*
 * Checks the operations layer: mapping DTO properties to and from their byte codes, the text form
 * of replies, events and DTOs, a typed operation's send and reply path through a fake
 * RequestAction, and the registry's lookup by code. Each fake answers synchronously inside the
 * send, and _calls records the handlers in the order they ran. MappedDTO needs code 1 and makes
 * the rest optional, RawOperation sends a raw dictionary marked as encrypted, and
 * TwoCodeOperations lists a code it never adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.Operations.CustomOperations;
using Obravel.Operations.DataTransferObjects;
using Obravel.Operations.Types;
using Xunit;

public class MappedDTO : BaseDTO
{
    [DataMember(Code = 1)] public int Id { get; set; }
    [DataMember(Code = 2, IsOptional = true)] public string Name { get; set; }
    [DataMember(Code = 3, IsOptional = true)] public List<Dictionary<byte, object>> Rows { get; set; }
    [DataMember(Code = 4, IsOptional = true)] public List<object> Items { get; set; }
}

public class RawOperation : BaseOperation
{
    public override byte Code { get { return 5; } }
    /// <summary>
    /// Reported to RequestAction as isEncrypted; the fake below uses it to choose the reply.
    /// </summary>
    protected override bool IsEncrypted { get { return true; } }
    protected override void PostProcess(Dictionary<byte, object> dictionary) { }

    public void Send(OperationResponseHandler onResponse, Dictionary<byte, object> parameters)
    {
        // Exposes the protected raw-dictionary send.
        SendRequest(onResponse, parameters);
    }
}

public class TwoCodeOperations : BaseOperations
{
    public TwoCodeOperations(BaseOperation operation)
    {
        Add(operation);
        ValidateOperations();
    }

    /// <summary>
    /// Only one operation is added for these two codes, so code 4 stays unregistered.
    /// </summary>
    protected override IEnumerable<byte> OperationCodes { get { return new byte[] { 1, 4 }; } }
}

[Collection("Static settings")]
public class OperationsTests
{
    /// <summary>
    /// Field initializers run for each test instance, so every test gets its own fresh log.
    /// </summary>
    readonly CapturingLog _log = CapturingLog.Install();
    readonly List<string> _calls = new List<string>();

    [Fact]
    public void MapperMovesPropertiesToAndFromTheirCodes()
    {
        var dto = new Dictionary<byte, object> { { 1, 9 }, { 2, "nine" } }.ToDTO<MappedDTO>();
        Assert.Equal("nine", dto.Name);
        Assert.Equal(9, dto.ToDictionary()[1]);
        Assert.Equal("Apple", new BuyRequest { Item = "Apple" }.ToDictionary()[1]);
        Assert.Equal(new[] { 9 }, new[] { dto.ToDictionary() }.ToDTOEnumerable<MappedDTO>().Select(d => d.Id));
    }

    [Fact]
    public void MapperFillsListsLeavesOptionalDefaultsAndNeedsRequiredCodes()
    {
        var row = new Dictionary<byte, object> { { 1, 5 } };
        // The object arrays under codes 3 and 4 are turned into the property's list type, with the
        // row dictionary kept as the same instance.
        var dto = new Dictionary<byte, object> { { 1, 9 }, { 3, new object[] { row } }, { 4, new object[] { "a", 2 } } }.ToDTO<MappedDTO>();
        Assert.Null(dto.Name);
        Assert.Same(row, dto.Rows.Single());
        Assert.Equal(new object[] { "a", 2 }, dto.Items);
        var e = Assert.Throws<Exception>(() => new Dictionary<byte, object>().ToDTO<MappedDTO>());
        // A DTO without required code 1 fails, and the message names the missing code.
        Assert.Contains("Code = 1", e.Message);
    }

    [Fact]
    public void ToStringsPutTheirPrefixBeforeTheParameters()
    {
        var parameters = new Dictionary<byte, object> { { 3, 75 } };
        Assert.StartsWith("[OperationCode=1, ReturnCode=0, Parameters={", new CustomOperationResponse(1, 0, parameters).ToString());
        Assert.StartsWith("[Code=1, Parameters={", new CustomEventData(1, parameters).ToString());
        Assert.StartsWith("BuyRequest - {", new BuyRequest { Item = "Apple" }.ToString());
        Assert.StartsWith("BuyResponse - {", new BuyResponse { Price = 25 }.ToString());
        Assert.Contains("{3|3 = 75}", new WalletDTO { Coins = 75 }.ToString());
    }

    BuyOperation SendBuy(short returnCode)
    {
        var buy = new BuyOperation { OnPostProcessHandler = wallet => _calls.Add("wallet " + wallet.Coins) };
        // Records the code, the item under code 1 and the encryption flag, then answers with price
        // 25 and 75 coins under the given return code.
        BaseOperation.RequestAction = (code, parameters, isEncrypted) =>
        {
            _calls.Add(string.Format("sent {0} {1} {2}", code, parameters[1], isEncrypted));
            buy.OnOperationResponse(new CustomOperationResponse(code, returnCode, new Dictionary<byte, object> { { 2, 25 }, { 3, 75 } }));
            return true;
        };
        buy.SendRequest(response => _calls.Add("price " + response.Price), new BuyRequest { Item = "Apple" },
            failCode => _calls.Add("fail " + failCode));
        return buy;
    }

    [Fact]
    public void TypedOperationSendsTheRequestAndHandsOnTheReply()
    {
        SendBuy(0);
        // Return code 0 runs the response handler first and then the post-process handler.
        Assert.Equal(new[] { "sent 1 Apple False", "price 25", "wallet 75" }, _calls);
    }

    [Fact]
    public void FailuresEventsAndOtherCodesTakeTheirOwnPath()
    {
        var buy = SendBuy(7);
        buy.OnEvent(new CustomEventData(1, new Dictionary<byte, object> { { 2, 3 }, { 3, 2 } }));
        buy.OnOperationResponse(new CustomOperationResponse(9, 0, new Dictionary<byte, object>()));
        buy.OnEvent(new CustomEventData(9, new Dictionary<byte, object>()));
        // Return code 7 calls the failure handler rather than the response one, yet
        // post-processing still sees 75 coins; an event with code 1 is handled like a reply, and
        // code 9 runs no handler.
        Assert.Equal(new[] { "sent 1 Apple False", "fail 7", "wallet 75", "price 3", "wallet 2" }, _calls);
        // Each of the two code 9 calls logs a mismatch.
        Assert.Equal(2, _log.Lines.Count(l => l.Contains("different operationCode")));
    }

    [Fact]
    public void RawOperationHandsTheReplyDictionaryToItsHandler()
    {
        var raw = new RawOperation();
        var reply = new Dictionary<byte, object> { { 1, "ok" } };
        BaseOperation.RequestAction = (code, parameters, isEncrypted) =>
        {
            // The encrypted flag picks the reply, so the handler receiving it proves it got the
            // dictionary as it was sent back.
            raw.OnOperationResponse(new CustomOperationResponse(code, 0, isEncrypted ? reply : parameters));
            return true;
        };
        Dictionary<byte, object> received = null;
        raw.Send(response => received = response, new Dictionary<byte, object>());
        Assert.Same(reply, received);
    }

    [Fact]
    public void RegistryFindsAddedOperationsAndLogsMissingCodes()
    {
        var buy = new BuyOperation();
        var operations = new TwoCodeOperations(buy);
        BaseOperation found;
        Assert.True(operations.TryGetOperation(1, out found));
        Assert.Same(buy, found);
        Assert.False(operations.TryGetOperation(4, out found));
        // Only the missing code 4 is logged, exactly once.
        Assert.Equal(new[] { "error Please register Operation class by code=4" }, _log.Lines);
    }
}
