using Xunit;

// The WinForms code under Mono marshals to one UI thread per synchronisation context; tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
