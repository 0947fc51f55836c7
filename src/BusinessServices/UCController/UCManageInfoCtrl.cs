using System;
using System.Collections.Generic;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.PresentationServices.Forms;

namespace TVAMS.BusinessServices.UCController
{
    /// <summary>
    /// The controller behind the generic manage screen: list, search, add, edit and delete the
    /// DTOs of one business object. A failed call leaves its reasons in ValidationErrors.
    /// </summary>
    public abstract class UCManageInfoCtrl
    {
        protected IList<string> _validationErrors = new List<string>();

        public IList<string> ValidationErrors
        {
            get { return _validationErrors; }
        }

        /// <summary>The parent whose children the screen lists (the sub-block of the slots).</summary>
        public Guid ParentID { get; set; }

        public abstract bool Update(ObjectDTO obj);
        public abstract bool Add(ObjectDTO obj);
        public abstract bool Delete(Guid SelectedID);
        public abstract IList<ObjectDTO> GetDTOList();
        public abstract ObjectDTO GetByID(Guid objID);
        public abstract Type GetDTOType();
        public abstract ObjectDTO GetByCode(string objCode);
        public abstract IList<ObjectDTO> Search(IList<SearchFilter> filters);

        /// <summary>"CODE - Name" of the first row whose code or name starts with txt, or "".</summary>
        public virtual string GetFullCode(string txt)
        {
            return "";
        }

        public virtual IList<ObjectDTO> GetDTOListByParentID(Guid ParentID)
        {
            return GetDTOList();
        }
    }
}
