/*
 * Routes a slot-management screen's add, update, delete, lookup and search calls to the Slot
 * business object, and keeps any validation errors in _validationErrors for the caller. GetByID
 * caches the loaded slot in _currSlot. GetCUTToSetProgram reads _currSlot and fills _subBlocks and
 * _slots, and UpdateOtherSlots then writes _currSlot's values into those collected slots. These
 * three must therefore be called in that order. SplitSlots stands alone and runs its own
 * transaction, shortening a slot and moving its booked spots to new copies.
 */
using System;
using System.Collections.Generic;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.PresentationServices.Forms;

namespace TVAMS.BusinessServices.UCController
{
    public class UCManageSlotCtrl : UCManageInfoCtrl
    {
        public UCManageSlotCtrl() { }

        IList<SubBlockDTO> _subBlocks;
        IList<SlotDTO> _slots;
        SlotDTO _currSlot;

        /// <summary>
        /// Returns the result of Slot.Update on a business object built from the DTO; on failure
        /// the slot's validation errors replace the controller's list.
        /// </summary>
        public override bool Update(ObjectDTO obj)
        {
            Slot slot = new Slot(obj);
            if (slot.Update())
                return true;
            else
                _validationErrors = slot.ValidationErrors;

            return false;
        }

        /// <summary>
        /// Same pattern as Update, but inserts through Slot.Save.
        /// </summary>
        public override bool Add(ObjectDTO obj)
        {
            Slot slot = new Slot(obj);
            if (slot.Save())
                return true;
            else
                _validationErrors = slot.ValidationErrors;

            return false;
        }

        /// <summary>
        /// DeleteByID reports its reason through msg, and on failure the error list is emptied so
        /// it holds only that one message.
        /// </summary>
        public override bool Delete(System.Guid SelectedID)
        {
            string msg = "";
            if (!Slot.DeleteByID(SelectedID, ref msg))
            {
                _validationErrors.Clear();
                _validationErrors.Add(msg);
                return false;
            }
            return true;
        }

        public override IList<ObjectDTO> GetDTOList()
        {
            return Slot.GetSlotList();
        }

        public override ObjectDTO GetByID(Guid objID)
        {
            // Cached because GetCUTToSetProgram matches dates against it and UpdateOtherSlots
            // copies from it; both dereference _currSlot, so this must run first.
            _currSlot = Slot.GetSlotByID(objID) as SlotDTO;
            return _currSlot;
        }

        public override Type GetDTOType()
        {
            return typeof(SlotDTO);
        }

        /// <summary>
        /// Returns null for any code.
        /// </summary>
        public override ObjectDTO GetByCode(string objCode)
        {
            return null;
        }

        public override IList<ObjectDTO> Search(IList<SearchFilter> filters)
        {
            // The ParentID property inherited from the base controller is passed along with the
            // filters.
            return Slot.Search(filters, ParentID);
        }

        public override IList<ObjectDTO> GetDTOListByParentID(Guid ParentID)
        {
            return Slot.GetDTOListByParentID(ParentID);
        }

        /// <summary>
        /// Goes from the given sub-block up to its block, then through every sub-block of that
        /// block, and from each takes the first slot whose StartDate and EndDate both equal
        /// _currSlot's. _subBlocks and _slots grow together, so entry k of one pairs with entry k
        /// of the other. Sub-blocks with no matching slot are left out.
        /// </summary>
        internal IList<SubBlockDTO> GetCUTToSetProgram(Guid subBlockID, Guid slotID)
        {
            // Recreated on every call so matches from an earlier call never reach
            // UpdateOtherSlots.
            _subBlocks = new List<SubBlockDTO>();
            _slots = new List<SlotDTO>();

            SubBlockDTO subBlock = SubBlock.GetSubBlockByID(subBlockID);
            BlockDTO block = Block.GetBlockByID(subBlock.BlockID);
            IList<SubBlockDTO> subBlocks = SubBlock.GetSubBlockByBlockID(block.ID);
            for (int i = 0; i < subBlocks.Count; i++)
            {
                IList<SlotDTO> slots = Slot.GetSlotBySubBlock(subBlocks[i].ID);
                for (int j = 0; j < slots.Count; j++)
                {
                    if (slots[j].StartDate == _currSlot.StartDate && slots[j].EndDate == _currSlot.EndDate)
                    {
                        _slots.Add(slots[j]);
                        _subBlocks.Add(subBlocks[i]);
                        // Only the first matching slot per sub-block is kept.
                        break;
                    }
                }
            }
            return _subBlocks;
        }

        /// <summary>
        /// Writes every slot collected by GetCUTToSetProgram inside one transaction. The first
        /// failed UpdateByID rolls back all earlier writes and returns false. With no collected
        /// slots it commits an empty transaction and returns true.
        /// </summary>
        internal bool UpdateOtherSlots()
        {
            global::DataAccessServices.DBAccess.BeginTrans();
            for (int i = 0; i < _slots.Count; i++)
            {
                // The program link is cleared, and dates, price and priority policy are taken from
                // _currSlot.
                _slots[i].ProgramID = Guid.Empty;
                _slots[i].StartDate = _currSlot.StartDate;
                _slots[i].EndDate = _currSlot.EndDate;
                _slots[i].PriceID = _currSlot.PriceID;
                _slots[i].PriorityPolicyID = _currSlot.PriorityPolicyID;
                if (!Slot.UpdateByID(_slots[i].ID, _slots[i]))
                {
                    global::DataAccessServices.DBAccess.RollbackTrans();
                    return false;
                }
            }
            global::DataAccessServices.DBAccess.CommitTrans();
            return true;
        }

        /// <summary>
        /// Shortens the slot so it ends the day before from, and adds a copy valid from from to to.
        /// Spots booked within [from, to] move to the copy. Example: a slot covering 1–31 Mar split
        /// at from=10 Mar, to=31 Mar ends on 9 Mar, and spots booked 10–31 Mar move. When to comes
        /// before the slot's end, the days after to get another copy, with their spots.
        /// </summary>
        internal bool SplitSlots(Guid ObjID, DateTime from, DateTime to, ref string msg)
        {
            // Equal dates are rejected too, so the new slot always spans at least two calendar
            // days.
            if (from >= to)
            {
                msg = "Ngày bắt đầu mới phải nhỏ hơn ngày kết thúc ít nhất 1 ngày";
                return false;
            }

            // Every write below shares this transaction, and each failure path rolls back before
            // returning.
            global::DataAccessServices.DBAccess.BeginTrans();
            SlotDTO slot = Slot.GetSlotByID(ObjID);

            // Kept because the next line overwrites EndDate, and the later copy for the days after
            // to needs the original end.
            DateTime end = slot.EndDate;
            slot.EndDate = from.AddDays(-1);

            if (!Slot.UpdateByID(slot.ID, slot))
            {
                msg = "Không thể cập nhật thời gian hiệu lực cho slot hiện tại";
                global::DataAccessServices.DBAccess.RollbackTrans();
                return false;
            }

            // Copied after EndDate was changed, so ID and both dates are overwritten on the copy.
            SlotDTO newSlot = new SlotDTO(slot);
            newSlot.ID = Guid.NewGuid();
            newSlot.StartDate = from;
            newSlot.EndDate = to;

            Slot s = new Slot(newSlot);
            if (!s.Save())
            {
                // msg is a ref parameter, so the errors are appended with no separator after
                // whatever text the caller passed in.
                for (int i = 0; i < s.ValidationErrors.Count; i++)
                {
                    msg += s.ValidationErrors[i];
                }
                global::DataAccessServices.DBAccess.RollbackTrans();
                return false;
            }

            SlotDTO rest = null;
            // Example: a slot covering 1–31 Mar split with from=10 Mar and to=20 Mar gets a copy
            // for 21–31 Mar; with to=31 Mar no copy is made.
            if (to < end)
            {
                rest = new SlotDTO(slot);
                rest.ID = Guid.NewGuid();
                rest.StartDate = to.AddDays(1);
                rest.EndDate = end;
                if (!new Slot(rest).Save())
                {
                    msg = "Không thể tạo slot cho các ngày sau ngày kết thúc mới";
                    global::DataAccessServices.DBAccess.RollbackTrans();
                    return false;
                }
            }

            // Read by the original ID before any spot has moved, so this is every spot of the
            // original slot.
            IList<SpotDTO> spots = Spot.GetSpotBySlot(slot.ID);


            int movedSpots = 0;
            for (int i = 0; i < spots.Count; i++)
            {
                // Both ends inclusive. Spots after to go to the copy for the days after to, when
                // there is one.
                if (spots[i].BookDate >= from && (spots[i].BookDate <= to || rest != null))
                {
                    // A spot booked on to itself goes to newSlot, because the test is inclusive.
                    spots[i].SlotID = spots[i].BookDate <= to ? newSlot.ID : rest.ID;
                    if (!Spot.UpdateByID(spots[i].ID, spots[i], false))
                    {
                        global::DataAccessServices.DBAccess.RollbackTrans();
                        msg = string.Format( "Không thể cập nhật spot được book vào ngày {0:dd/MM/yyyy}", spots[i].BookDate);
                        return false;
                    }
                    // Only spots moved to newSlot are counted; spots moved to the copy for later
                    // days are not included in the reported number.
                    if (spots[i].BookDate <= to)
                        movedSpots++;
                }
            }

            global::DataAccessServices.DBAccess.CommitTrans();
            // The success message replaces any text msg held.
            msg = String.Format("Slot mới đã được tạo, có thời gian hiệu lực từ {0:dd/MM/yyyy} đến {1:dd/MM/yyyy}. {2} spot đã được chuyển từ spot cũ qua spot vừa được tạo", from, to, movedSpots);
            return true;

        }

    }
}
