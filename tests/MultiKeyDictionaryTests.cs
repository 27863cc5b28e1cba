using Xunit;

public class MultiKeyDictionaryTests
{
    // Job 14: two-key lookups; reading a missing outer key adds it, ContainsKey(key1, key2) adds nothing.
    [Fact]
    public void LooksUpByTwoKeys()
    {
        var scores = new MultiKeyDictionary<string, int, float>();
        scores["a"][1] = 2.5f;

        Assert.Equal(2.5f, scores["a"][1]);
        Assert.True(scores.ContainsKey("a", 1));
        Assert.False(scores.ContainsKey("a", 2));
        Assert.False(scores.ContainsKey("b", 1));
        Assert.Single(scores);

        Assert.Empty(scores["c"]);
        Assert.Equal(2, scores.Count);
    }
}
