using System.Runtime.CompilerServices;

// The tests drive the internal controller members (UCManageDaySessionCtrl, SplitSlots, ...).
[assembly: InternalsVisibleTo("TVAMS.Tests")]
