using Xunit;

public class SmokeTests
{
    [Fact]
    public void ElnoRaMessageExists()
    {
        Assert.NotNull(new ElnoRa.RequestMessage());
    }
}
