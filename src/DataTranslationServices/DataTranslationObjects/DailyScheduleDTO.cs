/*
 * Carries one daily schedule record between layers: ID, ChanelID, Date, Status and Description,
 * each a plain get and set property over its field, with no checks.
 */
using System;

namespace TVAMS.DataTranslationServices.DataTranslationObjects
{
    public class DailyScheduleDTO : ObjectDTO
    {
        private Guid _iD;

        public Guid ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        private Guid _chanelID;

        public Guid ChanelID
        {
            get { return _chanelID; }
            set { _chanelID = value; }
        }

        private DateTime _date;

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        private int _status;
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DailyScheduleDTO()
        {

        }

        /// <summary>
        /// Copies all five fields, including ID, so the copy refers to the same record.
        /// </summary>
        public DailyScheduleDTO(DailyScheduleDTO obj)
        {
            _iD = obj._iD;
            _chanelID = obj._chanelID;
            _date = obj._date;
            _status = obj._status;
            _description = obj._description;
        }

        /// <summary>
        /// ID is not set here and stays Guid.Empty until a caller assigns it.
        /// </summary>
        public DailyScheduleDTO(Guid chanelID, DateTime date, int status, string description)
        {
            _chanelID = chanelID;
            _date = date;
            _status = status;
            _description = description;
        }
    }
}
