/*
 * Checks small data and wrapper pieces on their own. The TSV parser runs on a literal string and
 * on a Resources file, and LocalizeKey.Keys is compared with the class's constants. Ad-driven
 * weight stepping, the AppLovin event relay and the Play Games status mapping are also covered,
 * each test building its own objects.
 */
using System;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
    [Fact]
    public void TsvParsesQuotedFieldsTrailingTabAndCarriageReturns()
    {
        // The input has a quoted field holding a tab and a newline, a CRLF row end and a trailing
        // tab; quotes and \r are stripped and the empty last field is not returned.
        var rows = new TSVParser().parse("a\t\"b\tc\nd\"\te\r\nf\t").ToList();
        Assert.Equal(new[] { "a", "b\tc\nd", "e" }, rows[0]);
        Assert.Equal(new[] { "f" }, rows[1]);
        Assert.Equal(2, rows.Count);
        // Empty input gives no rows, not one empty row.
        Assert.Empty(new TSVParser().parse(""));
    }

    [Fact]
    public void TsvResourceIsReadThroughResourcesAndLogged()
    {
        var rows = TSVParser.parser.parseResource("ingredients").ToList();
        Assert.Equal(new[] { "id", "name", "price" }, rows[0]);
        Assert.Contains(rows, r => r[1] == "Milk, whole");
        // test() prints one "tsv row: " line per data row, so the count is all rows minus the
        // header.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { TSVParser.test(); } finally { Console.SetOut(stdout); }
        Assert.Equal(rows.Count - 1, log.ToString().Split('\n').Count(l => l.StartsWith("tsv row: ")));
    }

    [Fact]
    public void LocalizeKeysListEveryConstant()
    {
        var keys = LocalizeKey.Keys().ToList();
        // IsLiteral selects const fields, so Keys() must return exactly one entry per constant.
        Assert.Equal(typeof(LocalizeKey).GetFields().Count(f => f.IsLiteral), keys.Count);
        Assert.Contains(LocalizeKey.RudolfTimer, keys);
        Assert.Contains("tutorial.goal.032", keys);
    }

    [Fact]
    public void WeightStateStepsAndStopsAtTheLastSet()
    {
        // Three weight sets, each holding one item named set0, set1 or set2.
        var state = new WeightState<string> { weights = new[] { 0, 1, 2 }.Select(i => new[] { new WeightedObject<string> { value = "set" + i } }.ToList()).ToArray() };
        int notices = 0;
        state.currentIndex.Subscribe(_ => notices++);
        // Three ad views from index 0 stop at 2. The four notices are the subscription's initial
        // value plus one per AdWatched call, the last call included.
        for (int i = 0; i < 3; i++) state.AdWatched();
        Assert.Equal(2, state.currentIndex.Value);
        Assert.Equal("set2", state.CurrentWeights()[0].value);
        Assert.Equal(4, notices);
    }

    [Fact]
    public void AppLovinEventsRelayOnlyChanges()
    {
        var relay = new GameObject().AddComponent<ApplovinBehaviour>();
        var seen = new System.Collections.Generic.List<string>();
        relay.AppLovinEvents.Subscribe(seen.Add);
        foreach (var e in new[] { "loaded", "loaded", "shown" }) relay.onAppLovinEventReceived(e);
        // The subscription first sees null; the repeated "loaded" is dropped, so only changes
        // pass.
        Assert.Equal(new[] { null, "loaded", "shown" }, seen);
    }

    [Fact]
    public void PlayGamesStatusIsSuccessOnlyWhenPositive()
    {
        // For every ResponseStatus value, success holds exactly when its integer value is
        // positive.
        foreach (GooglePlayGames.BasicApi.ResponseStatus s in Enum.GetValues(typeof(GooglePlayGames.BasicApi.ResponseStatus)))
            Assert.Equal((int)s > 0, GooglePlayGames.BasicApi.CommonTypesUtil.StatusIsSuccess(s));
    }
}
