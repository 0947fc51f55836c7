/*
 * Tests the slot screen controller, UCManageSlotCtrl, on blocks, CUTs, slots and spots inserted
 * through Rows with dates in March 2024. The split test follows one slot through two splits and
 * checks the dates, the copied price and policy, and which spots move to which slot. The copy test
 * needs a fixed call order: GetByID loads the source slot, GetCUTToSetProgram matches the block's
 * CUTs that have a slot with the same dates, and UpdateOtherSlots writes to them. It also checks
 * that one failed write rolls back the others.
 */
using System;
using System.Linq;
using TVAMS.BusinessServices.BusinessRuleServices;
using TVAMS.BusinessServices.UCController;
using TVAMS.DataTranslationServices.DataTranslationObjects;
using Xunit;

namespace TVAMS.Tests.BusinessServices
{
    /// <summary>
    /// The slot screen's jobs: splitting a slot at a date, and copying a slot's price and priority
    /// policy onto the same-dated slots of the other CUTs of its block.
    /// </summary>
    public class SlotControllerTests
    {
        /// <summary>
        /// Fixes the year and month so that the tests only name days, for example Mar(9) is 9 March
        /// 2024 at midnight.
        /// </summary>
        private static DateTime Mar(int day)
        {
            return new DateTime(2024, 3, day);
        }

        /// <summary>
        /// Each test signs in its own new user before touching the controller.
        /// </summary>
        public SlotControllerTests()
        {
            TestDb.SignIn(TestDb.NewUser());
        }

        [Fact]
        public void SplitSlots_ends_the_slot_the_day_before_and_moves_the_spots_from_then_on_to_a_new_slot()
        {
            // One CUT (SubBlock, order 1) in a new block; its single slot runs from the 1st to the
            // 31st.
            Guid cut = Rows.NewSubBlock(Rows.NewBlock(), 1);
            Guid price = Guid.NewGuid(), policy = Guid.NewGuid();
            Guid slot = Rows.NewSlot(cut, Mar(1), Mar(31), price, policy, Guid.Empty);
            // Spots on the 9th, 10th and 31st sit on both sides of the split date, the 10th: the
            // 9th should stay and the other two should move.
            Guid before = Rows.NewSpot(slot, Mar(9)), first = Rows.NewSpot(slot, Mar(10)), last = Rows.NewSpot(slot, Mar(31));
            UCManageSlotCtrl ctrl = new UCManageSlotCtrl();
            string msg = "";

            // A new start equal to the new end is refused, because the start must be at least one
            // day before the end. The refused split leaves the slot list and the end date
            // unchanged.
            Assert.False(ctrl.SplitSlots(slot, Mar(10), Mar(10), ref msg));
            Assert.Equal("Ngày bắt đầu mới phải nhỏ hơn ngày kết thúc ít nhất 1 ngày", msg);
            Assert.Equal(new[] { slot }, Slot.GetSlotBySubBlock(cut).Select(s => s.ID));
            Assert.Equal(Mar(31), Slot.GetSlotByID(slot).EndDate);

            // Splitting at the 10th makes the old slot end on the 9th. A new slot covers the 10th
            // to the 31st with the same price and policy, and the message counts the 2 spots that
            // moved.
            Assert.True(ctrl.SplitSlots(slot, Mar(10), Mar(31), ref msg));
            Assert.Equal("Slot mới đã được tạo, có thời gian hiệu lực từ 10/03/2024 đến 31/03/2024. " +
                "2 spot đã được chuyển từ spot cũ qua spot vừa được tạo", msg);
            SlotDTO old = Slot.GetSlotByID(slot);
            Assert.Equal(new[] { Mar(1), Mar(9) }, new[] { old.StartDate, old.EndDate });
            SlotDTO added = Slot.GetSlotBySubBlock(cut).Single(s => s.ID != slot);
            Assert.Equal(new[] { Mar(10), Mar(31) }, new[] { added.StartDate, added.EndDate });
            Assert.Equal(new[] { price, policy }, new[] { added.PriceID, added.PriorityPolicyID });
            // The assertions expect GetSpotBySlot to return the spots in booking-date order.
            Assert.Equal(new[] { before }, Spot.GetSpotBySlot(slot).Select(s => s.ID));
            Assert.Equal(new[] { first, last }, Spot.GetSpotBySlot(added.ID).Select(s => s.ID));

            // A split that ends before the slot does leaves the days after it, and their spots,
            // on a slot of their own.
            Assert.True(ctrl.SplitSlots(added.ID, Mar(15), Mar(20), ref msg));
            // The new slot (10th–31st) is split again to 15th–20th, so the days 21st–31st land on
            // a third slot. That slot is found by its start date, keeps the end and the price, and
            // takes the spot on the 31st.
            SlotDTO rest = Slot.GetSlotBySubBlock(cut).Single(s => s.StartDate == Mar(21));
            Assert.Equal(new object[] { Mar(31), price }, new object[] { rest.EndDate, rest.PriceID });
            Assert.Equal(new[] { last }, Spot.GetSpotBySlot(rest.ID).Select(s => s.ID));
        }

        [Fact]
        public void UpdateOtherSlots_copies_onto_the_other_CUTs_and_keeps_nothing_when_one_update_fails()
        {
            Guid block = Rows.NewBlock();
            // Three CUTs share one block; a fourth CUT in another block holds a slot with the same
            // dates that must stay untouched.
            Guid cut1 = Rows.NewSubBlock(block, 1), cut2 = Rows.NewSubBlock(block, 2), cut3 = Rows.NewSubBlock(block, 3);
            Guid otherBlockCut = Rows.NewSubBlock(Rows.NewBlock(), 1);
            Guid price = Guid.NewGuid(), policy = Guid.NewGuid(), oldPrice = Guid.NewGuid(), program = Guid.NewGuid();
            // current on cut1 is the source slot, with ProgramID empty. same2 and same3 share its
            // dates but have other prices, policies and a program.
            Guid current = Rows.NewSlot(cut1, Mar(1), Mar(31), price, policy, Guid.Empty);
            Guid same2 = Rows.NewSlot(cut2, Mar(1), Mar(31), oldPrice, Guid.NewGuid(), program);
            // AddMonths gives 1–30 April, so this second slot on cut2 has different dates and must
            // not be matched.
            Guid april2 = Rows.NewSlot(cut2, Mar(1).AddMonths(1), Mar(30).AddMonths(1), oldPrice, Guid.NewGuid(), program);
            Guid same3 = Rows.NewSlot(cut3, Mar(1), Mar(31), oldPrice, Guid.NewGuid(), program);
            Guid elsewhere = Rows.NewSlot(otherBlockCut, Mar(1), Mar(31), oldPrice, Guid.NewGuid(), program);
            UCManageSlotCtrl ctrl = new UCManageSlotCtrl();

            // The last CUT's slot goes away after it was matched: its update fails and the
            // earlier ones are rolled back.
            ctrl.GetByID(current);
            // The matched list includes cut1 itself and follows CUT order. Each CUT listed has a
            // slot with the same dates as current.
            Assert.Equal(new[] { cut1, cut2, cut3 }, ctrl.GetCUTToSetProgram(cut1, current).Select(s => s.ID));
            // same3 is removed after matching, so the write to cut3's slot fails.
            TestDb.Exec("DELETE FROM Slot WHERE ID = @p0", same3);
            // The failure makes UpdateOtherSlots return false, and same2 keeps its old price and
            // program: the writes succeed or fail together.
            Assert.False(ctrl.UpdateOtherSlots());
            SlotDTO kept = Slot.GetSlotByID(same2);
            Assert.Equal(new[] { oldPrice, program }, new[] { kept.PriceID, kept.ProgramID });

            // Reloading matches again; cut3 no longer has a slot with these dates, so it drops
            // out.
            ctrl.GetByID(current);
            Assert.Equal(new[] { cut1, cut2 }, ctrl.GetCUTToSetProgram(cut1, current).Select(s => s.ID));
            Assert.True(ctrl.UpdateOtherSlots());
            SlotDTO copied = Slot.GetSlotByID(same2);
            // The copy writes price and policy, and also ProgramID, which becomes current's empty
            // program; same2's dates stay as they were.
            Assert.Equal(new[] { price, policy, Guid.Empty }, new[] { copied.PriceID, copied.PriorityPolicyID, copied.ProgramID });
            Assert.Equal(new[] { Mar(1), Mar(31) }, new[] { copied.StartDate, copied.EndDate });
            // The April slot on a matched CUT and the slot in the other block both keep their old
            // price and program.
            foreach (Guid untouched in new[] { april2, elsewhere })
            {
                SlotDTO slot = Slot.GetSlotByID(untouched);
                Assert.Equal(new[] { oldPrice, program }, new[] { slot.PriceID, slot.ProgramID });
            }
        }
    }
}
