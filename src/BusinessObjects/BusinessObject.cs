using System;
using System.Collections.Generic;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace BusinessObjects
{
    /// <summary>
    /// Base of the business objects that business rules check: Validate runs every rule on the
    /// object's DTO and keeps the messages of those that fail in ValidationErrors.
    /// </summary>
    public abstract class BusinessObject
    {
        private readonly IList<BusinessRule> _rules = new List<BusinessRule>();
        private readonly IList<string> _validationErrors = new List<string>();

        public IList<string> ValidationErrors
        {
            get { return _validationErrors; }
        }

        protected void AddRule(BusinessRule rule)
        {
            _rules.Add(rule);
        }

        protected bool Validate(ObjectDTO dto)
        {
            _validationErrors.Clear();
            foreach (BusinessRule rule in _rules)
                if (!rule.Validate(dto))
                    _validationErrors.Add(rule.ErrorMessage);
            return _validationErrors.Count == 0;
        }

        /// <summary>
        /// True when the query, given the ID as @ID, returns a row: a delete asks this for each table
        /// that refers to the row, rather than meeting the foreign-key error.
        /// </summary>
        protected static bool Exists(string sql, Guid id)
        {
            string[][] rows;
            return DBAccess.CreateInstance().DARetrieve(sql, out rows, new Dictionary<string, object> { { "@ID", id } });
        }
    }
}
