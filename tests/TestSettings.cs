using Xunit;

// The programs share the Mono registry, the native stand-ins and WinForms' one message loop: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
