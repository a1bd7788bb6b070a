using Xunit;

public class SmokeTest : Scenario {
	[Fact]
	public void MatchStarts() {
		Launch();
		StartMatch();
		Assert.Equal("Game", SceneName);
	}
}
