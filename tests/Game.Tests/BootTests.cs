/*
 * Checks the boot: the three logos fade in turn before the main menu loads, and without storage
 * only a warning with a Quit button appears.
 */
using System.IO;
using System.Linq;
using Xunit;

public class BootTests
{
	[Fact]
	public void LogosFadeInAndOutInTurnThenMainMenuLoads()
	{
		// The checkpoints fall at 1.7, 4.5, 7.3 and 11.3. At each, one logo is nearly opaque while
		// the one before is fully gone, and MainMenu loads only after the third logo. An .obb file
		// must also exist under the storage.
		Play play = new Play().Do("wait 1.7");
		Assert.Contains("sound: Logo", play.output);
		Assert.NotEmpty(Directory.GetFiles(play.storage, "*.obb", SearchOption.AllDirectories));
		Assert.True(play.Alpha("sho_960") > 0.9f && play.Alpha("zalrator_960") == 0f);

		play.Do("wait 2.8");
		Assert.True(play.Alpha("zalrator_960") > 0.9f && play.Alpha("sho_960") == 0f);

		play.Do("wait 2.8");
		Assert.True(play.Alpha("dtg2_960") > 0.9f && play.Alpha("zalrator_960") == 0f);
		Assert.DoesNotContain("load: MainMenu", play.output);

		play.Do("wait 4");
		Assert.Contains("load: MainMenu", play.output);
	}

	[Fact]
	public void WithoutStorageTheLabelAndQuitShow()
	{
		Play play = new Play(false).Do("wait 1");
		Assert.True(play.Shows("label \"External storage is not available!\""));
		Assert.DoesNotContain("load: MainMenu", play.output);

		play.Tap("button \"Quit\"");
		Assert.Contains("quit", play.output);
	}
}
