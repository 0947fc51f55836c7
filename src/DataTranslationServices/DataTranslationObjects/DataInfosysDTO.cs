/*
 * Defines a plain record of dated advertising figures, three comparers for sorting collections of
 * such records, and a separate audit-object record. The comparers implement the non-generic
 * IComparer, which suits Array.Sort or ArrayList.Sort over object items. Each comparer casts both
 * arguments to DataInfosysDTO before comparing.
 */
using System;
using System.Collections.Generic;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
   class DataInfosysDTO
    {
        /*Properties*/
        #region Properties
        public DateTime Date
        {
            get;set;
        }
        public String AdCode
        {
            get;set;
        }
        public decimal GRP
        {
            get;set;
        }
        public int Insertions
        {
            get;set;
        }
        public String TapeCode
        {
            get;set;
        }
        public decimal Gross
        {
            get;set;
        }
        #endregion Properties
      
        /*Constructors*/
        #region Constructors
        public DataInfosysDTO() { }
        #endregion Constructors

      /// <summary>
      /// For two rows with equal dates, AdCode A1 sorts before B2 and TapeCode is never consulted;
      /// TapeCode only breaks ties when both Date and AdCode match.
      /// </summary>
      public class DataInfosysDTOCompDate : System.Collections.IComparer
      {
          //Thứ tự so sánh: 1. Date, 2.CUTCode, 3. TapeCode
          int System.Collections.IComparer.Compare(Object obj1, Object obj2)
          {
              // The cast throws InvalidCastException for any other type, and a null AdCode or
              // TapeCode on the left object throws NullReferenceException once that step is
              // reached.
              DataInfosysDTO oX = (DataInfosysDTO)obj1;
              DataInfosysDTO oY = (DataInfosysDTO)obj2;
              int i = oX.Date.CompareTo(oY.Date);
              if (i != 0)
              {
                  return i;
              }
              // string.CompareTo uses the current culture, so the order of codes can differ
              // between culture settings.
              i = oX.AdCode.CompareTo(oY.AdCode);
              if (i != 0)
              {
                  return i;
              }
              i = oX.TapeCode.CompareTo(oY.TapeCode);
              return i;
          }
      }

      /// <summary>
      /// Sorts by AdCode alone; equal codes compare as 0, leaving their relative order to the sort
      /// algorithm, and Array.Sort is not stable.
      /// </summary>
      public class DataInfosysDTOCompCUT : System.Collections.IComparer
      {
          int System.Collections.IComparer.Compare(Object obj1, Object obj2)
          {
              DataInfosysDTO oX = (DataInfosysDTO)obj1;
              DataInfosysDTO oY = (DataInfosysDTO)obj2;
              return oX.AdCode.CompareTo(oY.AdCode);
          }
      }

      public class DataInfosysDTOCompTape : System.Collections.IComparer
      {
          int System.Collections.IComparer.Compare(Object obj1, Object obj2)
          {
              DataInfosysDTO oX = (DataInfosysDTO)obj1;
              DataInfosysDTO oY = (DataInfosysDTO)obj2;
              return oX.TapeCode.CompareTo(oY.TapeCode);
          }
      }

    }

    /*-------------------------------------------------------------------------------------------------*/
    /*DataDetail*/
    public class AuditObjectDTO
    {
        /*Properties*/
        #region private properties
        private decimal _auditObjectID;
        private string _auditObjectCode;
        private string _auditObjectName;
        #endregion private properties

        #region public properties
        public decimal AuditObjectID
        {
            get
            {
                return _auditObjectID;
            }
            set
            {
                _auditObjectID = value;
            }
        }
        public string AuditObjectCode
        {
            get
            {
                return _auditObjectCode;
            }
            set
            {
                _auditObjectCode = value;
            }

        }
        public string AuditObjectName
        {
            get
            {
                return _auditObjectName;
            }
            set
            {
                _auditObjectName = value;
            }
        }
        #endregion public properties

        /*Constructors*/
        #region Constructors
        public AuditObjectDTO()
        { }

        #endregion Constructors
    }
}
