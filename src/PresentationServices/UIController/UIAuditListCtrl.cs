using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.ModelObjects;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.UIController
{
    /// <summary>The audit trail, newest first; it only shows.</summary>
    public class UIAuditListCtrl : UIListCtrl
    {
        /// <summary>
        /// Replaces _objModels wholesale with the results of Audit.Search, each wrapped as an
        /// AuditModel.
        /// </summary>
        public override void Search(string text)
        {
            _objModels = Audit.Search(text).Select(dto => (ObjectModel)AuditModel.FromDTO(dto)).ToList();
        }
    }
}
