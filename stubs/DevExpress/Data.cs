// Stand-in for DevExpress.Data (DevExpress WinForms, the vendor's library, not available here):
// only the summary kinds the program names; the grid stand-in computes them itself.
namespace DevExpress.Data
{
    /// <summary>The kind of a grid summary (values as in DevExpress).</summary>
    public enum SummaryItemType
    {
        Sum = 0,
        Count = 3
    }
}
