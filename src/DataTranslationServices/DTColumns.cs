/*
 * Each enum names one table's columns, and DTUtil.GetEnumName turns a member into its bracketed
 * column, such as "[Code]", so a member's spelling must match the column exactly.
 */
namespace TVAMS.DataTranslationServices
{
    // The columns of the tables behind the DT classes, named as the columns are; All means no
    // column (every row).

    public enum AdType_PriceColumns { ID, Name, Code, AdTypeID, PriceID, Description, All }

    public enum BlockGroupColumns { ID, Name, Code, PrintedName, Status, Description, All }

    public enum BlockNamesColumns { ID, Name, Description, BlockID, StartDate, EndDate, StartTime, EndTime, All }

    public enum ConfigurationColumns { ID, Code, Description, Value, All }

    public enum ContractTypeColumns { ID, Code, Name, ContractSectionID, Description, All }

    public enum DaySessionColumns { ID, Code, Name, StartTime, EndTime, Description, All }

    public enum PriceColumns { ID, Code, Name, Status, Description, All }

    public enum PromotionColumns { ID, Code, Name, Discount, PriorityDiscount, StartDate, EndDate, Description, All }

    public enum ProductCategoryColumns { ID, Code, Name, Desciption, All }

    /// <summary>
    /// The price-table report joins Slot on SubBlockID and PriceID and reads its WeekDay, StartDate
    /// and EndDate.
    /// </summary>
    public enum SlotColumns { ID, SubBlockID, WeekDay, StartDate, EndDate, PriceID, ProgramID, PriorityPolicyID, All }
}
