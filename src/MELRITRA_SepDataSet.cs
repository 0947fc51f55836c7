using System.ComponentModel;
using System.Data;

namespace TVAMS
{
    /// <summary>
    /// The typed DataSet that GridDataRpt's designer binds: its Customer table (Code, Name).
    /// </summary>
    public class MELRITRA_SepDataSet : DataSet
    {
        public MELRITRA_SepDataSet()
        {
            DataSetName = "MELRITRA_SepDataSet";
            DataTable customer = Tables.Add("Customer");
            customer.Columns.Add("Code", typeof(string));
            customer.Columns.Add("Name", typeof(string));
        }
    }
}

namespace TVAMS.MELRITRA_SepDataSetTableAdapters
{
    /// <summary>The adapter of the Customer table that the designer hands to the chart.</summary>
    public class CustomerTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }
    }
}
