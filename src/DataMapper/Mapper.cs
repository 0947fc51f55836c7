using System.Collections.Generic;
using TVAMS.PresentationServices.ModelObjects;
using TVAMS.PresentationServices.ViewObjects;

namespace TVAMS.DataMapper
{
    public static class Mapper
    {
        /// <summary>
        /// Refills audits (the same list, so a grid bound to it sees the change) with the audit
        /// rows among models.
        /// </summary>
        public static void AuditModelListCast(IList<ObjectModel> models, ref IList<AuditModel> audits)
        {
            audits.Clear();
            foreach (ObjectModel model in models)
            {
                AuditModel audit = model as AuditModel;
                if (audit != null)
                    audits.Add(audit);
            }
        }
    }
}
