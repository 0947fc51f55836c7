/*
 * Declares the controls that the report filter form holds, a public DataSet field and the disposal
 * of the form's component container. Nothing in this part creates the controls, wires their events
 * or reads their values. Dispose releases the container first and then hands off to the Form base
 * class, so anything added to that container is freed when the form is disposed.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TVAMS.PresentationServices.Forms.UserControls;


namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {
        /// <summary>
        /// Holds the non-visual components the form owns. It may stay null, which Dispose checks
        /// before releasing it.
        /// </summary>
        private IContainer components;
        private LabelControl labelControl_Title;
        private GroupBox groupBox1;
        private LabelControl labelControl5;
        private LabelControl labelControl4;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        /// <summary>
        /// These are the From-side date editors, one each for date, month and year. The matching
        /// To-side editors are declared further down, and the quarter combo boxes after them.
        /// </summary>
        private DateEdit dateEdit_FromYear;
        private DateEdit dateEdit_FromMonth;
        private DateEdit dateEdit_FromDate;
        private RadioButton radioButton_Year;
        private RadioButton radioButton_Quarter;
        private RadioButton radioButton_Month;
        private RadioButton radioButton_Date;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private DateEdit dateEdit_ToYear;
        private DateEdit dateEdit_ToMonth;
        private DateEdit dateEdit_ToDate;
        private LabelControl labelControl9;
        private LabelControl labelControl8;
        private LabelControl labelControl7;
        private LabelControl labelControl6;
        /// <summary>
        /// ButtonEditUserCtrl is a project user control. Block code has separate From and To
        /// fields, while product, tape, contract, contract section and book schedule each have one,
        /// each declared near a CheckEdit with a matching name.
        /// </summary>
        private ButtonEditUserCtrl buttonEditUserCtrl_ProductCode;
        private ButtonEditUserCtrl buttonEditUserCtrl_BlockCodeFrom;
        private CheckEdit checkEdit_Tape;
        private CheckEdit checkEdit_Product;
        private CheckEdit checkEdit_Block;
        private SimpleButton simpleButton_View;
        private ButtonEditUserCtrl buttonEditUserCtrl_TapeCode;
        private ButtonEditUserCtrl buttonEditUserCtrl_ContractSection;
        private ButtonEditUserCtrl buttonEditUserCtrl_Contract;
        private CheckEdit checkEdit_ContractSection;
        private CheckEdit checkEdit_Contract;
        private ButtonEditUserCtrl buttonEditUserCtrl_BookSchedule;
        private CheckEdit checkEdit_BookSchedule;
        private ComboBoxEdit comboBoxEdit_ToQuarter;
        private ComboBoxEdit comboBoxEdit_FromQuarter;
        private LabelControl labelControl13;
        private LabelControl labelControl12;
        private ButtonEditUserCtrl buttonEditUserCtrl_BlockCodeTo;
        private RadioButton radioButton_BangKeThucBook;
        private RadioButton radioButton_BangKeVTUT;
        private RadioButton radioButton_BangKeQC;
        private RadioButton radioButton_BangKeHD;
        private RadioButton radioButton_TinhHinhTraQuyenLoi;
        private RadioButton radioButton_BangKeTraQuyenLoi;
        private RadioButton radioButton_BangKeGRP;
        private GroupBox groupBox5;
        private RadioButton radioButton_DoanhThuPSTH;
        private RadioButton radioButton_TLTongHop;
        private RadioButton radioButton_ContractConvert;
        private RadioButton radioButton_ThoiLuong;
        private RadioButton radioButton_DoanhThuPS;
        /// <summary>
        /// ListChooseObjCtrl fields for blocks and customers, matched by name to the CheckEdit
        /// fields that follow.
        /// </summary>
        private ListChooseObjCtrl listChooseObjCtrl_Blocks;
        private ListChooseObjCtrl listChooseObjCtrl_Customers;
        private CheckEdit checkEdit_BlockList;
        private CheckEdit checkEdit_Customer;
        private RadioButton radioButton_BangKeChiTietQCTH;
        private RadioButton radioButton_NotBroadcastYet;
        private CheckEdit checkEdit_GRP;
        private CheckEdit checkEdit_Goi;
        private CheckEdit checkEdit_Spot;
        private RadioButton radioButton_BangTongKetQuangCaoVaViTriUT;
        private GroupBox groupBox4;
        private SimpleButton simpleButton_Down;
        private SimpleButton simpleButton_Up;
        private RadioButton radioButton_BangGiaPS;
        private SimpleButton simpleButton_Exit;
        private RadioButton radioButton_TheoDoiDiscountGRP;
        private RadioButton radioButton_BangTheoDoiTLPS_MelriTra;
        private RadioButton radioButton_ChiTietDoanhThuGRP;
        private RadioButton radioButton_CusTape;
        private RadioButton radioButton_FirstAiring;
        private RadioButton radioButton_NotAirTape;
        private RadioButton radioButton_DoanhsoLichhuy;
        private RadioButton radioButton_TLSD;
        private RadioButton radioButton_TKgiablock;
        private RadioButton radioButton_CPKT;
        private RadioButton radioButton_PhieuDangKy;

        /// <summary>
        /// Because this field is public, any code holding the form can read or replace this
        /// DataSet. It starts as null, and nothing here assigns it.
        /// </summary>
        public DataSet MainDatasetTemp;

        /// <summary>
        /// The disposing argument is true when called through Dispose() and false from a finalizer.
        /// Only the true case releases the managed component container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Without the null check, a form that never received a container would throw a
            // NullReferenceException here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // This call runs on both paths, so the Form base class releases its own resources even
            // when disposing is false.
            base.Dispose(disposing);
        }
    }
}
