/*
 * Checks two plain helpers without the scene: how StringToSeed turns text into a seed, and the
 * order and size limit of LimitedSizeStack. Parallel runs are turned off for the whole assembly
 * because the test classes share static scene, save and settings state.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void StringToSeedReadsNumbersAndFoldsText()
    {
        // Text that is already a number is used as that number, including a negative sign.
        Assert.Equal(12345, StringToSeed.returnSeed("12345"));
        Assert.Equal(-7, StringToSeed.returnSeed("-7"));
        // "abc" is 97 98 99: joined to 979899 and folded below zero.
        Assert.Equal(979899 - int.MaxValue, StringToSeed.returnSeed("abc"));
        // A leftover byte is added too: "abcd" adds 100.
        Assert.Equal(979899 - int.MaxValue + 100, StringToSeed.returnSeed("abcd"));
        Assert.Equal(0, StringToSeed.returnSeed(""));
    }

    [Fact]
    public void LimitedSizeStackDropsTheOldestAndPopsNewestFirst()
    {
        var stack = new LimitedSizeStack<int>(3);
        // With room for 3, pushing 1 to 5 drops 1 and 2 and keeps 3, 4, 5.
        for (int i = 1; i <= 5; i++) stack.Push(i);
        Assert.Equal(3, stack.Count);
        Assert.Equal(5, stack.Peek());
        Assert.Equal(5, stack.Pop());
        Assert.Equal(4, stack.Pop());
        Assert.Equal(3, stack.Pop());
        Assert.Empty(stack);
    }
}
