/*
 * Holds one link between a tape and a customer over a FromDate to ToDate period, with default,
 * copy and value constructors.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class Tape_CustomerDTO:ObjectDTO
    {
        private Guid _iD;
        private Guid _tapeID;
        private Guid _customerID;
        private DateTime _fromDate;
        private DateTime _toDate;

        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        public Guid TapeID
        {
            get { return _tapeID; }
            set { _tapeID = value; }
        }

        public Guid CustomerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }

        public DateTime FromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; }
        }

        public DateTime ToDate
        {
            get { return _toDate; }
            set { _toDate = value; }
        }

        /// <summary>
        /// Unlike GRPDTO, no new ID is generated here; ID keeps its type default until it is set.
        /// </summary>
        public Tape_CustomerDTO()
        {
           
        }

        /// <summary>
        /// Copies the ID as well, so the copy refers to the same link; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public Tape_CustomerDTO(Tape_CustomerDTO obj)
        {
            _iD = obj._iD;
            _tapeID = obj._tapeID;
            _customerID = obj._customerID;
            _fromDate = obj._fromDate;
            _toDate = obj._toDate;
        }

        /// <summary>
        /// ID is not assigned here, and no check is made that fromDate comes before toDate.
        /// </summary>
        public Tape_CustomerDTO(Guid tapeID, Guid customerID, DateTime fromDate, DateTime toDate)
        {
            _tapeID = tapeID;
            _customerID = customerID;
            _fromDate = fromDate;
            _toDate = toDate;     
        }

     }
}
