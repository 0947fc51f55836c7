using System.Collections.Generic;
using System.Linq;
using DataTranslationServices;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.UIController
{
    /// <summary>
    /// The lists that only offer rows to pick (blocks, products, tapes, contracts, sections,
    /// booking schedules): they differ only in the table they load.
    /// </summary>
    public class UILookupListCtrl : UIListCtrl
    {
        private readonly string _table, _nameColumn, _parentColumn;

        public UILookupListCtrl(string table, string nameColumn, string parentColumn)
        {
            _table = table;
            _nameColumn = nameColumn;
            _parentColumn = parentColumn;
        }

        public override void Search(string text)
        {
            _objModels = Lookup.Search(_table, _nameColumn, _parentColumn, ParentID, text)
                .Select(row => (ObjectModel)new LookupModel { ID = DBToVarConverter.ToGuid(row[0]), Code = row[1], Name = row[2] })
                .ToList();
        }
    }
}
