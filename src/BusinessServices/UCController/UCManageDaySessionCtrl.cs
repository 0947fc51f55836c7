/*
 * Adapts day-session records to the shared manage-info controller contract by forwarding each call
 * to the business-rule DaySession class. Add and Update wrap the incoming DTO in a DaySession
 * object. When that object reports failure, its validation errors are exposed through the
 * inherited _validationErrors field. Delete instead reports the single message returned by
 * DeleteByID. Lookups, listing and filtered search return the business layer's results unchanged.
 */
using System;
using System.Collections.Generic;

using TVAMS.DataTranslationServices.DataTranslationObjects;

using BusinessRuleServices = TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.Forms;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.BusinessServices.UCController
{
    class UCManageDaySessionCtrl : UCManageInfoCtrl
    {
        public override bool Add(ObjectDTO objectDTO)
        {
            BusinessRuleServices.DaySession daySession = new BusinessRuleServices.DaySession(objectDTO);

            if (daySession.Save())
            {
                return true;
            }
            else
            {
                // Replaces the inherited error list with the failed DaySession's own list rather
                // than copying entries, so callers see exactly the errors from this save attempt.
                _validationErrors = daySession.ValidationErrors;
                return false;
            }
        }

        public override ObjectDTO GetByID(Guid objID)
        {
            return BusinessRuleServices.DaySession.GetDaySessionByID(objID);
        }

        public override bool Delete(Guid SelectedID)
        {
            string errorMessage = "";
            if (!BusinessRuleServices.DaySession.DeleteByID(SelectedID, ref errorMessage))
            {
                // Clearing first leaves only the delete failure message in the list; DeleteByID
                // fills errorMessage through the ref parameter, and it stays empty if the call
                // sets nothing.
                _validationErrors.Clear();
                _validationErrors.Add(errorMessage);
                return false;
            }
            return true;
        }

        public override IList<ObjectDTO> GetDTOList()
        {
            return BusinessRuleServices.DaySession.GetDaySessionList();
        }

        public override bool Update(ObjectDTO obj)
        {
            BusinessRuleServices.DaySession daySession = new BusinessRuleServices.DaySession(obj);

            if (daySession.Update())
            {
                return true;
            }
            else
            {
                _validationErrors = daySession.ValidationErrors;
                return false;
            }
        }

        public override Type GetDTOType()
        {
            return typeof(DaySessionDTO);
        }

        public override ObjectDTO GetByCode(string objCode)
        {
            return BusinessRuleServices.DaySession.GetDaySessionByCode(objCode);
        }


        public override IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            return BusinessRuleServices.DaySession.Search(filters);
        }

        public override string GetFullCode(string txt)
        {
            // The as cast yields null when Search returns null or returns an object that is not a
            // DaySessionDTO; either case gives an empty string instead of a code label.
            DaySessionDTO dto = BusinessRuleServices.DaySession.Search(txt) as DaySessionDTO;
            return (dto != null) ? ObjectModel.ToCode(dto.Code, dto.Name) : "";
        }
    }
}
