using Xunit;

// The engine stand-in, PureMVC and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
