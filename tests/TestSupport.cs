using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
	[ModuleInitializer]
	internal static void PointPrefsAtTempFolder()
	{
		Environment.SetEnvironmentVariable("PP_PREFS_FOLDER", Path.Combine(Path.GetTempPath(), "pp-prefs-tests-" + Environment.ProcessId));
	}
}

/// <summary>
/// Collects what the scripts log (standard output and error) while it is open.
/// </summary>
sealed class LogCapture : IDisposable
{
	readonly TextWriter m_out = Console.Out;
	readonly TextWriter m_error = Console.Error;
	readonly StringWriter m_log = new StringWriter();

	public LogCapture()
	{
		Console.SetOut(m_log);
		Console.SetError(m_log);
	}

	public string Text
	{
		get { return m_log.ToString(); }
	}

	public void Dispose()
	{
		Console.SetOut(m_out);
		Console.SetError(m_error);
	}
}
