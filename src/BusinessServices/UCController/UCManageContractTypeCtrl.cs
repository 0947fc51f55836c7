/*
 * Connects the ContractType business object to the generic manage-info controller: each override
 * passes the incoming DTO, ID, code or filters to a ContractType call and returns its result.
 * Failed updates, adds and deletes leave their messages in the inherited _validationErrors, which
 * the caller reads after a false return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TVAMS.DataAccess;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.BusinessServices.BusinessObjects;
using TVAMS.PresentationServices.Forms;
using TVAMS.Context;
using TVAMS.ExceptionHandling;
using TVAMS.Log;
using TVAMS.UTIL;

namespace TVAMS.BusinessServices.UCController
{
    public class UCManageContractTypeCtrl : UCManageInfoCtrl
    {
        public UCManageContractTypeCtrl()
        {
        }
        #region IManager Members

        /// <summary>
        /// Update and Add follow the same pattern: on failure, the controller's _validationErrors
        /// is replaced by the business object's ValidationErrors.
        /// </summary>
        public override bool Update(DataTranslationServices.DataTranslationObjects.ObjectDTO obj)
        {
            ContractType item = new ContractType(obj);
            if (item.Update())
            {
                return true;
            }
            this._validationErrors = item.ValidationErrors;
            return false;
        }

        public override bool Add(DataTranslationServices.DataTranslationObjects.ObjectDTO obj)
        {
            ContractType item = new ContractType(obj);
            if (item.Save())
            {
                return true;
            }
            this._validationErrors = item.ValidationErrors;
            return false;
        }
        /// <summary>
        /// Delete first clears earlier errors and then holds only the single message returned by
        /// DeleteByID, so stale messages do not mix in.
        /// </summary>
        public override bool Delete(Guid SelectedID)
        {
            string msg = "";
            if (!ContractType.DeleteByID(SelectedID, ref msg))
            {
                this._validationErrors.Clear();
                this._validationErrors.Add(msg);
                return false;
            }
            return true;
        }

        public override IList<ObjectDTO> GetDTOList()
        {
            return ContractType.GetContractTypeList();
        }

        public override ObjectDTO GetByID(Guid objID)
        {
            return ContractType.GetContractTypeByID(objID);
        }
        #endregion

        #region ILookupManage2 Members

        public override Type GetDTOType()
        {
            return typeof(ContractTypeDTO);
        }

        public override ObjectDTO GetByCode(string objCode)
        {
            return ContractType.GetContractTypeByCode(objCode);
        }

        public override IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            return ContractType.Search(filters);
        }

        /// <summary>
        /// Resolves typed text to one contract type and returns its code and name combined by
        /// ToCode; no match gives an empty string rather than null.
        /// </summary>
        public override string GetFullCode(string txt)
        {
            ContractTypeDTO dto = ContractType.Search(txt);
            if (dto != null)
            {
                return TVAMS.PresentationServices.ViewObjects.ObjectModel.ToCode(dto.Code, dto.Name);
            }
            return "";
        }

        #endregion
    }
}
