using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.DataTranslationServices.DataTranslationObjects;

namespace TVAMS.BusinessServices.BusinessRuleServices
{
    /// <summary>Sub-blocks (CUTs) of the blocks.</summary>
    public static class SubBlock
    {
        private const string SELECT = "SELECT sb.ID, sb.BlockID, sb.Code, sb.Name FROM SubBlock sb";

        /// <summary>
        /// The sub-block of that ID, or null.
        /// </summary>
        public static SubBlockDTO GetSubBlockByID(Guid id)
        {
            IList<SubBlockDTO> subBlocks = GetList(SELECT + " WHERE sb.ID = @ID", new Dictionary<string, object> { { "@ID", id } });
            return subBlocks.Count == 0 ? null : subBlocks[0];
        }

        /// <summary>
        /// The block's sub-blocks in their order.
        /// </summary>
        public static IList<SubBlockDTO> GetSubBlockByBlockID(Guid blockID)
        {
            return GetList(SELECT + " WHERE sb.BlockID = @ID ORDER BY sb.[Order]", new Dictionary<string, object> { { "@ID", blockID } });
        }

        /// <summary>
        /// Every sub-block, ordered by the code of its block, then in its order.
        /// </summary>
        public static IList<SubBlockDTO> GetSubBlockList()
        {
            return GetList(SELECT + " JOIN Block b ON b.ID = sb.BlockID ORDER BY b.Code, sb.[Order]", null);
        }

        /// <summary>
        /// The sub-block (CUT) of that name, or null.
        /// </summary>
        public static SubBlockDTO GetSubBlockByName(string name)
        {
            return GetList(SELECT + " WHERE sb.Name = @Name", new Dictionary<string, object> { { "@Name", name } }).FirstOrDefault();
        }

        private static IList<SubBlockDTO> GetList(string sql, Dictionary<string, object> parameters)
        {
            DataSet ds;
            DBAccess.CreateInstance().ExecuteQuery(sql, out ds, parameters);
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(row => new SubBlockDTO
                {
                    ID = (Guid)row["ID"],
                    BlockID = (Guid)row["BlockID"],
                    Code = row["Code"] as string,
                    Name = row["Name"] as string
                })
                .ToList();
        }
    }
}
