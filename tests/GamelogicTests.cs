/*
 * Checks GLMathf.Sine as a sign function for floats and ints. Also checks that BatchGenerator
 * copies its source once and then hands out one live template list that Add and Remove change.
 */
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Extensions;
using Gamelogic.Extensions.Obsolete;
using Xunit;

#pragma warning disable CS0618
public class GamelogicTests
{
    [Fact]
    public void SineGivesTheSignOfFloatsAndInts()
    {
        Assert.Equal(new[] { -1, 0, 1 }, new[] { -2.5f, 0f, 0.1f }.Select(x => Gamelogic.Extensions.Obsolete.GLMathf.Sine(x)));
        Assert.Equal(new[] { -1, 0, 1 }, new[] { -7, 0, 3 }.Select(x => Gamelogic.Extensions.Obsolete.GLMathf.Sine(x)));
    }

    [Fact]
    public void BatchGeneratorHandsOutItsTemplateListAsAddAndRemoveChangeIt()
    {
        var source = new List<int> { 1, 2 };
        var generator = new BatchGenerator<int>(source);
        source.Add(3);
        IEnumerable<int> batch = generator.Next();
        generator.Add(4);
        generator.Add(4);
        generator.Remove(1);
        // 3 is missing because it joined source after the copy.
        Assert.Equal(new[] { 2, 4, 4 }, batch);
        Assert.Same(batch, ((IGenerator)generator).Next());
    }
}
