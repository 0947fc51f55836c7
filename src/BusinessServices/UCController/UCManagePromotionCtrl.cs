/*
 * Serves promotion management by passing add, update, delete, lookup and search calls to the
 * business-rule Promotion class. Internal helpers load the customers, contracts, contract sections
 * and programs tied to a promotion, and save its sections and programs. Failed Add and Update
 * calls adopt the business object's validation list. Delete and SaveSections instead report
 * failures through the ValidationErrors property. Every helper returns the business layer's result
 * directly, except GetProgramsOfPromotion, which converts DTOs to view models.
 */
using System;
using System.Collections.Generic;


using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.Forms;

using BusinessRuleServices = TVAMS.BusinessServices.BusinessRuleServices;
using ViewObjects = TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.BusinessServices.UCController
{
    public class UCManagePromotionCtrl : UCManageInfoCtrl
    {

        #region Method

        public override bool Update(ObjectDTO obj)
        {
            BusinessRuleServices.Promotion promotion = new BusinessRuleServices.Promotion(obj);

            if (promotion.Update())
            {
                return true;
            }
            else
            {
                // Adopts the failed Promotion's own error list as the controller's list, so any
                // earlier entries are no longer visible.
                _validationErrors = promotion.ValidationErrors;
                return false;
            }
        }
        public override bool Add(ObjectDTO obj)
        {
            BusinessRuleServices.Promotion businessService = new BusinessRuleServices.Promotion(obj);
            if (businessService.Save())
            {
                return true;                
            }
            else
            {
                _validationErrors = businessService.ValidationErrors;               
                return false;
            }
        }
        public override bool Delete(Guid SelectedID)
        {
            string errorMsg = "";
            if (BusinessRuleServices.Promotion.DeleteByID(SelectedID, ref errorMsg))
            {
                return true;
            }
            else
            {
                // Clears and then adds, so after a failed delete the list holds only the message
                // that DeleteByID wrote into errorMsg.
                ValidationErrors.Clear();
                ValidationErrors.Add(errorMsg);
                return false;
            }
        }
        public override IList<ObjectDTO> GetDTOList()
        {
            return BusinessRuleServices.Promotion.GetPromotionList();
        }
        public override ObjectDTO GetByID(Guid objID)
        {
            return BusinessRuleServices.Promotion.GetPromotionByID(objID);
        }
        public override Type GetDTOType()
        {
            return typeof(PromotionDTO);
        }
        public override ObjectDTO GetByCode(string objCode)
        {
            return BusinessRuleServices.Promotion.GetPromotionByCode(objCode);
        }

        public override IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            return BusinessRuleServices.Promotion.Search(filters);
        }

        public override string GetFullCode(string txt)
        {
            // Search(string) yields a single PromotionDTO; a null result gives an empty string
            // instead of the code label built from Code and Name.
            PromotionDTO dto = BusinessRuleServices.Promotion.Search(txt);
            return dto == null ? "" : ViewObjects.ObjectModel.ToCode(dto.Code, dto.Name);
        }

        #endregion

        /// <summary>
        /// The dif flag is passed straight to GetCustomerListByPromotion; which customers it
        /// selects is decided there.
        /// </summary>
        internal IList<DataTranslationServices.DataTranslationObjects.CustomerDTO> GetCustomerList(Guid promotionID, bool dif)
        {
            return BusinessRuleServices.Customer.GetCustomerListByPromotion(promotionID, dif);
        }

        internal IList<DataTranslationServices.DataTranslationObjects.ContractDTO> GetContractsOfCustomer(Guid cusID)
        {
            return BusinessRuleServices.Contract.GetContractByCus(cusID);
        }

        internal IList<DataTranslationServices.DataTranslationObjects.ContractSectionDTO> GetSectionsOfContract(Guid contractID)
        {
            return BusinessRuleServices.ContractSection.GetContractSectionByContractID(contractID);
        }

        internal DataTranslationServices.DataTranslationObjects.ProgramDTO GetProgram(string code)
        {
            return BusinessRuleServices.Program.GetProgramByCode(code);
        }

        internal bool SaveSections(Guid promotionID, IList<ContractSectionDTO> Sections)
        {
            // Unlike Delete, this appends without clearing, so messages from earlier failures stay
            // in ValidationErrors alongside the fixed section-save message.
            if (!BusinessRuleServices.Promotion.SaveSections(promotionID, Sections))
            {
                ValidationErrors.Add("Không thể lưu các điều khoản hợp đồng");
                return false;
            }
            return true;
        }

        internal IList<ContractSectionDTO> GetSections(Guid promotion)
        {
            return BusinessRuleServices.ContractSection.GetSectionListOfPromotion(promotion);
        }

        internal IList<ViewObjects.ProgramModel> GetProgramsOfPromotion(Guid promotionID)
        {
            // Builds a new list so the caller receives one view model per ProgramDTO, in the same
            // order; an empty DTO list gives an empty result.
            IList<ViewObjects.ProgramModel> ret = new List<ViewObjects.ProgramModel>();
            IList<ProgramDTO> pDTOList = BusinessRuleServices.Program.GetProgramsOfPromotion(promotionID);
            for (int i = 0; i < pDTOList.Count; i++)
			{
                ret.Add(ViewObjects.ProgramModel.FromDTO(pDTOList[i]));
			}
            return ret;
        }

        internal bool SavePrograms(Guid promotionID, IList<ViewObjects.ProgramModel> Programs)
        {
            // Returns the business layer's success flag directly; unlike SaveSections, nothing is
            // added to ValidationErrors on failure.
            return BusinessRuleServices.Promotion.SavePrograms(promotionID, Programs);
        }
    }
}
