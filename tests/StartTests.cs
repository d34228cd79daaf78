/*
 * Checks that the first scene hands over to Menus within 0.3 s; assembly tests run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void FirstSceneLoadsMenus()
	{
		TestGame.Start();
		Assert.Equal(Scenes.First, Application.loadedLevelName);
		TestGame.Run("wait 0.3");
		Assert.Equal("Menus", Application.loadedLevelName);
	}
}
