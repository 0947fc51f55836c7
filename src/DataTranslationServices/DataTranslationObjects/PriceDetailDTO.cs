using System;


namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    /// <summary>
    /// One price line, linked to its AdType_Price record through AdType_PriceID. Unlike GRPDTO, the
    /// default constructor assigns no ID.
    /// </summary>
    public class PriceDetailDTO : ObjectDTO
    {
        private Guid _iD;
        private int _unit;
        private Int16 _priceType;
        private int _minDur;
        private int _maxDur;
        private decimal _amount;
        private Guid _adType_PriceID; 
        
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        /// <summary>
        /// Don vi hien gia
        /// </summary>
        public int Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// Loai gia (0 = Chinh thuc, 1=uu tien)
        /// </summary>
        public Int16 PriceType
        {
            get { return _priceType; }
            set { _priceType = value; }
        }
        /// <summary>
        /// thoi luong tu
        /// </summary>
        public int MinDur
        {
            get { return _minDur; }
            set { _minDur = value; }
        }
        /// <summary>
        /// thoi luong den
        /// </summary>
        public int MaxDur
        {
            get { return _maxDur; }
            set { _maxDur = value; }
        }
        /// <summary>
        /// gia(tien)
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        /// <summary>
        /// ID cua bang gia
        /// </summary>
        public Guid AdType_PriceID
        {
            get { return _adType_PriceID; }
            set { _adType_PriceID = value; }
        }        

        /// <summary>
        /// khoi tao doi tuong PriceDetailDTO
        /// </summary>
        public PriceDetailDTO() { }
        
        /// <summary>
        /// khoi tao doi tuong PriceDetailDTO bang gia tri
        /// </summary>
        public PriceDetailDTO(PriceDetailDTO obj)
        {
            // Copies ID as well, so the copy stands for the same row.
            _iD = obj._iD;
            _unit = obj._unit;
            _priceType = obj._priceType;             
            _minDur=obj._minDur;
            _maxDur=obj._maxDur;
            _amount=obj._amount;
            _adType_PriceID=obj._adType_PriceID;
        }

        /// <summary>
        /// khoi tao doi tuong PriceDetailDTO bang cac gia tri     
        /// </summary>
        public PriceDetailDTO(int unit, Int16 priceType, int minDur, int maxDur, int amount, Guid adType_PriceID)
        {
            // ID stays at its default here. amount is an int widened to the decimal field, so this
            // constructor cannot set a fractional price.
            _unit = unit;
            _priceType = priceType; 
            _minDur = minDur;
            _maxDur = maxDur;
            _amount = amount;
            _adType_PriceID = adType_PriceID;
        }        
    }
}
