using Xunit;

// The tests share the application's global state (AppInfo, the log, the settings files): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
