/*
 * Lists audit records in a grid. BindData runs the controller's search with the form's search
 * string, copies the results into Audits through the mapper and binds the grid to that list.
 * RefeshDataSource only re-copies the controller's current results, without searching again.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TVAMS.DataMapper;

using TVAMS.PresentationServices.ViewObjects;
using TVAMS.PresentationServices.ModelObjects;
using TVAMS.PresentationServices.UIController;
using TVAMS.PresentationServices.Forms.DetailFrms;

namespace TVAMS.PresentationServices.Forms.ListFrms
{
    public partial class AuditListFrm : ListObjectsFrm
    {
        public  AuditListFrm()
        {
            InitializeComponent();
            _uICtrl = new UIAuditListCtrl();
            DetailFrm = new AuditFrm();

            Info = "Audit";
        }
        IList<AuditModel> Audits = new List<AuditModel>();
        protected override void BindData()
        {
            _uICtrl.Search(GetSearchString());
            Mapper.AuditModelListCast(_uICtrl.ObjModels, ref Audits);

            gridControl1.DataSource = Audits;
        }

        protected override void RefeshDataSource()
        {
            Mapper.AuditModelListCast(_uICtrl.ObjModels, ref Audits);
        }
    }
}
