/*
 * Checks two GuiCommunicator helpers: the enum parser used for finish destinations, and the
 * auto-forward speed cycle of OptionMessage.
 */
using Xunit;

public class GuiCommunicatorTests
{
	[Theory]
	[InlineData("story_select", GuiCommunicator.FinishDestination.STORY_SELECT)]
	[InlineData("Extra_Select", GuiCommunicator.FinishDestination.EXTRA_SELECT)]
	[InlineData("select", GuiCommunicator.FinishDestination.SELECT)]
	[InlineData("2", GuiCommunicator.FinishDestination.HOME)]
	[InlineData("story", GuiCommunicator.FinishDestination.HOME)]
	[InlineData(null, GuiCommunicator.FinishDestination.HOME)]
	public void EnumParseMatchesNamesCaseBlindElseDefault(string value, GuiCommunicator.FinishDestination expected)
	{
		// "Extra_Select" still matches, while "2", an unknown name and null all fall back to HOME.
		Assert.Equal(expected, GuiCommunicator.EnumParse<GuiCommunicator.FinishDestination>(value));
	}

	[Fact]
	public void NextAutoCyclesLowNormalHighAndStartsAtLowFromOtherSpeeds()
	{
		GuiCommunicator.OptionMessage option = new GuiCommunicator.OptionMessage();
		option.CurrentSpeed = GuiCommunicator.Speed.Skip;
		GuiCommunicator.Speed[] expected = {
			GuiCommunicator.Speed.AutoLow, GuiCommunicator.Speed.AutoNormal,
			GuiCommunicator.Speed.AutoHigh, GuiCommunicator.Speed.AutoLow };
		// Starts at the largest float so the first auto speed's wait compares below it.
		float wait = float.MaxValue;
		for (int i = 0; i < expected.Length; i++)
		{
			option.ChangeNextAuto();
			Assert.Equal(expected[i], option.CurrentSpeed);
			Assert.True(option.IsAutoForward());
			// Each faster auto speed waits less before moving on.
			if (i < 3) Assert.True(option.CurrentWaitValue < wait);
			wait = option.CurrentWaitValue;
		}
		// Switching to manual stops auto-forward and sets the wait to zero.
		option.ChangeAuto2Manual();
		Assert.False(option.IsAutoForward());
		Assert.Equal(0f, option.CurrentWaitValue);
	}
}
