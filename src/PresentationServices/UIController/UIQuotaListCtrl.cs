using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.UIController
{
    /// <summary>Quotas, shown and saved through QuotaModel.</summary>
    public class UIQuotaListCtrl : UIListCtrl
    {
        public override void Search(string text)
        {
            _objModels = Quota.Search(text).Select(dto => (ObjectModel)QuotaModel.FromDTO(dto)).ToList();
        }

        public override ObjectModel NewModel()
        {
            return new QuotaModel();
        }

        /// <summary>The status must be one of the model's choices.</summary>
        public override bool Save(ObjectModel model, ref string msg)
        {
            QuotaModel quota = (QuotaModel)model;
            // An invalid status stops the save, with msg listing the allowed values; otherwise msg
            // is left to Quota.Save.
            if (!QuotaModel.GetStatusDictionary().Contains(quota.Status))
            {
                msg = "Trạng thái phải là một trong: " + string.Join(", ", QuotaModel.GetStatusDictionary());
                return false;
            }
            return Quota.Save(QuotaModel.ToDTO(quota), ref msg);
        }
    }
}
