using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.UIController
{
    /// <summary>Customers, shown and saved through CustomerModel.</summary>
    public class UICustomerListCtrl : UIListCtrl
    {
        public override void Search(string text)
        {
            _objModels = Customer.Search(text).Select(dto => (ObjectModel)CustomerModel.FromDTO(dto)).ToList();
        }

        public override ObjectModel NewModel()
        {
            return new CustomerModel();
        }

        /// <summary>Status and kind must be one of the model's choices.</summary>
        public override bool Save(ObjectModel model, ref string msg)
        {
            CustomerModel customer = (CustomerModel)model;
            // Status is checked before kind, so a model wrong in both reports only the status. On
            // either failure msg lists the allowed values and nothing is saved.
            if (!CustomerModel.GetStatusDictionary().Contains(customer.Status))
                msg = "Tình trạng phải là một trong: " + string.Join(", ", CustomerModel.GetStatusDictionary());
            else if (!CustomerModel.GetKindsDictionary().Contains(customer.Kind))
                msg = "Loại KH phải là một trong: " + string.Join(", ", CustomerModel.GetKindsDictionary());
            else
                return Customer.Save(CustomerModel.ToDTO(customer), ref msg);
            // Reached only when one of the two checks failed.
            return false;
        }
    }
}
