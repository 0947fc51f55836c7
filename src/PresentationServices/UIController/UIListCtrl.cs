using System;
using System.Collections.Generic;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.PresentationServices.UIController
{
    /// <summary>
    /// The controller a list form drives: Search fills ObjModels; a list whose objects can be
    /// added and edited gives new models and saves them.
    /// </summary>
    public abstract class UIListCtrl
    {
        protected IList<ObjectModel> _objModels = new List<ObjectModel>();

        public IList<ObjectModel> ObjModels
        {
            get { return _objModels; }
        }

        /// <summary>The parent whose children the list shows; Guid.Empty for all.</summary>
        public Guid ParentID { get; set; }

        public abstract void Search(string text);

        /// <summary>A new object to fill in, or null when the list only shows.</summary>
        public virtual ObjectModel NewModel()
        {
            return null;
        }

        /// <summary>Writes the object; false with the reasons in msg.</summary>
        public virtual bool Save(ObjectModel model, ref string msg)
        {
            msg = "Danh sách này chỉ để xem.";
            return false;
        }
    }
}
