using System;
using System.IO;
using System.Runtime.CompilerServices;

// The engine stand-in is static: tests run one at a time, on a fresh persistentDataPath per run.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestRun
{
	[ModuleInitializer]
	internal static void FreshDataPath()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "knife-tests-" + Guid.NewGuid().ToString("N")));
	}
}
