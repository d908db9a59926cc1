/*
 * Runs the example program once under a log capture and checks its exit code and its log text for
 * the alarm, the PA subtitle, the radio and the cage steps.
 */
using Xunit;

public class ExampleTests
{
	[Fact]
	public void ExamplePlaysTheAlarmPAVoiceRadioAndCage()
	{
		string log;
		int exitCode;
		using (LogCapture capture = new LogCapture())
		{
			exitCode = Program.Main();
			log = capture.Text;
		}

		Assert.Equal(0, exitCode);
		Assert.Contains("AudioSource on Siren0 plays SirenWail", log);
		Assert.Contains("AudioSource on Siren0 stops SirenWail", log);
		Assert.Contains("== Alarm on: True", log);
		Assert.Contains("== Alarm on: False", log);
		Assert.Contains("HUD subtitle: \"PA_StayCalm\" for 5 s", log);
		Assert.Contains("AudioSource on Radio stops RadioSong", log);
		Assert.Contains("AudioSource on Cage plays CageOpen", log);
		// The lid report must be the final log line; TrimEnd removes any trailing whitespace
		// before the check.
		Assert.EndsWith("== Lid up: (0.00, 0.00, 1.00)", log.TrimEnd());
	}
}
