using Xunit;

// The tests open WinForms controls on one Xvfb display: run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
