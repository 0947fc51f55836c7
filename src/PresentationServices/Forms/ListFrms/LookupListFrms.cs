/*
 * ListObjectsFrm subclasses that only choose a controller and a caption. Block, Product, Tape,
 * Contract, ContractSection and BookScheduler each get a UILookupListCtrl built from three
 * strings, the last being null for the first three. The customer and quota lists use their own
 * controllers and also get a plain DetailFrm.
 */
using TVAMS.PresentationServices.Forms.DetailFrms;
using TVAMS.PresentationServices.UIController;

namespace TVAMS.PresentationServices.Forms.ListFrms
{
    // The lists that the lookup boxes of the report filter open, and the customer and quota lists.

    public class BlockListFrm : ListObjectsFrm
    {
        public BlockListFrm()
        {
            _uICtrl = new UILookupListCtrl("Block", "Name", null);
            Info = "Block";
        }
    }

    public class ProductListFrm : ListObjectsFrm
    {
        public ProductListFrm()
        {
            _uICtrl = new UILookupListCtrl("Product", "Name", null);
            Info = "Sản phẩm";
        }
    }

    public class TapeListFrm2 : ListObjectsFrm
    {
        public TapeListFrm2()
        {
            _uICtrl = new UILookupListCtrl("Tape", "Name", null);
            Info = "Băng hình";
        }
    }

    public class ContractListFrm : ListObjectsFrm
    {
        public ContractListFrm()
        {
            // The third argument here names a field, where the Block, Product and Tape lists pass
            // null.
            _uICtrl = new UILookupListCtrl("Contract", "Content", "CustomerID");
            Info = "Hợp đồng";
        }
    }

    public class ContractSectionListFrm : ListObjectsFrm
    {
        public ContractSectionListFrm()
        {
            _uICtrl = new UILookupListCtrl("ContractSection", "Description", "ContractID");
            Info = "Điều khoản hợp đồng";
        }
    }

    public class BookSchedulerListFrm : ListObjectsFrm
    {
        public BookSchedulerListFrm()
        {
            _uICtrl = new UILookupListCtrl("BookScheduler", "Name", "ContractSectionID");
            Info = "Lịch book";
        }
    }

    public class CustomerListFrm : ListObjectsFrm
    {
        public CustomerListFrm()
        {
            _uICtrl = new UICustomerListCtrl();
            // Having a DetailFrm is what lets Xem and Thêm open anything. The lookup lists above
            // have none, so ListObjectsFrm.Open returns at once for them.
            DetailFrm = new DetailFrm();
            Info = "Khách hàng";
        }
    }

    public class QuotaListFrm : ListObjectsFrm
    {
        public QuotaListFrm()
        {
            _uICtrl = new UIQuotaListCtrl();
            DetailFrm = new DetailFrm();
            Info = "Quota";
        }
    }
}
