/*
 * Carries one GRP record linking a tape and a contract section. It holds RequestGRP, MaxGRP,
 * PurchaseGRP and other decimal figures, plus a note and a BookMonth. The default constructor
 * gives the record a fresh ID. The copy constructor duplicates every field, including the ID. The
 * value constructor fills the figures but assigns neither ID nor BookMonth.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class GRPDTO:ObjectDTO
    {

        #region private property

        /// <summary>
        /// Every field is a value type or an immutable string, so copying field by field gives a
        /// fully independent object.
        /// </summary>
        private Guid _iD;
        private Guid _tapeID;
        private Guid _contractSectionID;
        private decimal _requestGRP;
        private decimal _gPRP;
        private decimal _maxGRP;
        private decimal _maxGRPPercent;
        private decimal _cPRP;
        private string _note;
        private DateTime _bookMonth;
        private decimal _purchaseGRP;
        #endregion

        #region public property
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        /// <summary>
        /// Tap
        /// </summary>
        public Guid TapeID
        {
            get { return _tapeID; }
            set { _tapeID = value; }
        }

        /// <summary>
        /// DieuKhoanHopDong
        /// </summary>
        public Guid ContractSectionID
        {
            get { return _contractSectionID; }
            set { _contractSectionID = value; }
        }
        /// <summary>
        /// GRPYC
        /// </summary>
        public decimal RequestGRP
        {
            get { return _requestGRP; }
            set { _requestGRP = value; }
        }
        /// <summary>
        /// GRPTT
        /// </summary>
        public decimal GPRP
        {
            get { return _gPRP; }
            set { _gPRP = value; }
        }
        /// <summary>
        /// GRPTD
        /// </summary>
        public decimal MaxGRP
        {
            get { return _maxGRP; }
            set { _maxGRP = value; }
        }
        /// <summary>
        /// GRPTDPT
        /// </summary>
        public decimal MaxGRPPercent
        {
            get { return _maxGRPPercent; }
            set { _maxGRPPercent = value; }
        }
       
        /// <summary>
        /// PhuPhi
        /// </summary>
        public decimal CPRP
        {
            get { return _cPRP; }
            set { _cPRP = value; }
        }
        /// <summary>
        /// GhiChu
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }
        public DateTime BookMonth
        {
            get { return _bookMonth; }
            set { _bookMonth = value; }
        }
        public decimal PurchaseGRP
        {
            get { return _purchaseGRP; }
            set { _purchaseGRP = value; }
        }
        #endregion

        public GRPDTO()
        {
            // Assigning a new Guid here means each object built this way has a distinct ID before
            // it is stored anywhere.
            ID = Guid.NewGuid();
        }

        public GRPDTO(GRPDTO obj)
        {
            // Keeps the same ID, so the copy stands for the same record rather than a new one; a
            // null argument throws NullReferenceException.
            _iD = obj._iD;
            _tapeID = obj._tapeID;
            _contractSectionID = obj._contractSectionID;
            _requestGRP = obj._requestGRP;
            _gPRP = obj._gPRP;
            _maxGRP = obj._maxGRP;
            _maxGRPPercent = obj._maxGRPPercent;         
            _cPRP = obj._cPRP;
            _note = obj._note;
            _bookMonth = obj._bookMonth;
            _purchaseGRP = obj._purchaseGRP;
        }

        /// <summary>
        /// The int parameters widen to decimal without loss, so only maxGRPPercent and purchaseGRP
        /// can take fractional values here; ID and BookMonth keep their type defaults.
        /// </summary>
        public GRPDTO(Guid tapeID,
                                     Guid contractSectionID,
                                     int requestGRP,
                                     int gPRP,
                                     int maxGRP,
                                     decimal maxGRPPercent,
                                     int cPRP,
                                     string note,
                                     decimal purchaseGRP)
        {
            _tapeID = tapeID;
            _contractSectionID = contractSectionID;
            _requestGRP = requestGRP;
            _gPRP = gPRP;
            _maxGRP = maxGRP;
            _maxGRPPercent = maxGRPPercent;         
            _cPRP = cPRP;
            _note = note;
            _purchaseGRP = purchaseGRP;
        }
    }
}
