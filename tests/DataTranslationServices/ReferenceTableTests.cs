/*
 * Runs one shared scenario, RoundTrip, over each DT class's static methods, passed in as method
 * groups through delegates that match their out-array signatures. Each row array starts with the
 * ID string, and one column holds a fresh code that serves as the lookup key. The last tests check
 * that EcsField gives null for unknown columns and that Search ignores filters it cannot use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TVAMS.DataTranslationServices;
using TVAMS.DataTranslationServices.DT;
using TVAMS.PresentationServices.Forms;
using Xunit;

namespace TVAMS.Tests.DataTranslationServices
{
    /// <summary>
    /// Each DT class: insert, read back by column and with All, search, update, delete.
    /// </summary>
    public class ReferenceTableTests
    {
        /// <summary>
        /// The bool result is what RoundTrip checks for found or not found; after a delete it must
        /// be false.
        /// </summary>
        private delegate bool ByCol<TCol>(TCol col, string value, out string[][] table);
        private delegate bool TextSearch(string txt, out string[][] table);
        /// <summary>
        /// Filter search returns nothing, so only the contents of the table are checked.
        /// </summary>
        private delegate void FilterSearch(IList<SearchFilter> filters, out string[][] table);

        /// <summary>
        /// The key column's index and its name are both needed: the name is parsed into the DT's
        /// column enum and also used as the SearchFilter name. all is the enum's All member, which
        /// reads every row. A null search delegate skips that check.
        /// </summary>
        private static void RoundTrip<TCol>(string[] row, int keyIndex, string keyColumn, ByCol<TCol> byCol, TCol all,
            Func<string[], bool> insert, Func<string, string[], bool> update, Func<string, bool> delete,
            FilterSearch filterSearch, TextSearch textSearch)
        {
            TestDb.Start();
            TCol keyCol = (TCol)Enum.Parse(typeof(TCol), keyColumn);
            string id = row[0], key = row[keyIndex];
            string[][] table;

            Assert.True(insert(row));
            Assert.True(byCol(keyCol, key, out table));
            // The first row found by key must equal the inserted strings exactly, including GUIDs
            // and dates in the form Date produced.
            Assert.Equal(row, table[0]);
            Assert.True(byCol(all, null, out table));
            Assert.Contains(table, r => r[0] == id);
            if (filterSearch != null)
            {
                // An "=" filter on the key column must give exactly one row, the inserted one.
                filterSearch(new List<SearchFilter> { new SearchFilter { Name = keyColumn, Code = "=", DefaultValue = key } }, out table);
                Assert.Equal(id, table.Single()[0]);
            }
            if (textSearch != null)
            {
                // The first 8 characters of the key, in lower and then upper case, must both find
                // the row, so text search ignores case; keys must be at least 8 characters long.
                Assert.True(textSearch(key.Substring(0, 8).ToLowerInvariant(), out table));
                Assert.Contains(table, r => r[0] == id);
                Assert.True(textSearch(key.Substring(0, 8).ToUpperInvariant(), out table));
                Assert.Contains(table, r => r[0] == id);
            }

            // Cloned so that row keeps the original key for comparison.
            string[] changed = (string[])row.Clone();
            changed[keyIndex] = key + "U";
            // The update changes only the key, by appending "U", and must then be found by the new
            // key.
            Assert.True(update(id, changed));
            Assert.True(byCol(keyCol, key + "U", out table));
            Assert.Equal(changed, table[0]);

            Assert.True(delete(id));
            // After the delete, a lookup by the updated key reports no row.
            Assert.False(byCol(keyCol, key + "U", out table));
        }

        private static string NewID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// DateTime.ToString uses the current culture, so the expected strings match what the DT
        /// returns under the same culture.
        /// </summary>
        private static string Date(int year, int month, int day, int hour = 0, int minute = 0)
        {
            return new DateTime(year, month, day, hour, minute, 0).ToString();
        }

        [Fact]
        public void ContractTypeDT_round_trip()
        {
            // The name contains an apostrophe, so a quote inside a value goes through insert, read
            // and update.
            RoundTrip(new[] { NewID(), TestDb.NewCode("CT"), "Hợp đồng O'Neil", NewID(), "" }, 1, "Code",
                (ByCol<ContractTypeColumns>)ContractTypeDT.GetContractTypesByCol, ContractTypeColumns.All,
                ContractTypeDT.Insert, ContractTypeDT.UpdateByID, ContractTypeDT.DeleteByID, ContractTypeDT.Search, ContractTypeDT.Search);
        }

        [Fact]
        public void PriceDT_round_trip()
        {
            RoundTrip(new[] { NewID(), TestDb.NewCode("PR"), "Bảng giá", "1", "mô tả" }, 1, "Code",
                (ByCol<PriceColumns>)PriceDT.GetPricesByCol, PriceColumns.All,
                PriceDT.Insert, PriceDT.UpdateByID, PriceDT.DeleteByID, PriceDT.Search, PriceDT.Search);
        }

        [Fact]
        public void ProductCategoryDT_round_trip()
        {
            RoundTrip(new[] { NewID(), TestDb.NewCode("PC"), "Ngành hàng", "mô tả" }, 1, "Code",
                (ByCol<ProductCategoryColumns>)ProductCategoryDT.GetProductCategorysByCol, ProductCategoryColumns.All,
                ProductCategoryDT.Insert, ProductCategoryDT.UpdateByID, ProductCategoryDT.DeleteByID, ProductCategoryDT.Search, ProductCategoryDT.Search);
        }

        [Fact]
        public void BlockGroupDT_round_trip()
        {
            // Here the code is the third value (index 2), after the name.
            RoundTrip(new[] { NewID(), "Nhóm khối", TestDb.NewCode("BG"), "In", "2", "mô tả" }, 2, "Code",
                (ByCol<BlockGroupColumns>)BlockGroupDT.GetBlockGroupsByCol, BlockGroupColumns.All,
                BlockGroupDT.Insert, BlockGroupDT.UpdateByID, BlockGroupDT.DeleteByID, BlockGroupDT.Search, BlockGroupDT.Search);
        }

        [Fact]
        public void BlockNamesDT_round_trip()
        {
            // BlockNames rows refer to a Block, inserted first; the time-of-day columns use 1
            // January 1900 as their date. No text search is passed.
            string block = NewID();
            TestDb.Exec("INSERT INTO Block (ID, Code, Name) VALUES (@p0, @p1, @p1)", Guid.Parse(block), TestDb.NewCode("B"));
            RoundTrip(new[] { NewID(), TestDb.NewCode("BN"), "mô tả", block, Date(2024, 3, 1), Date(2024, 3, 31), Date(1900, 1, 1, 18, 30), Date(1900, 1, 1, 18, 45) }, 1, "Name",
                (ByCol<BlockNamesColumns>)BlockNamesDT.GetBlockNamessByCol, BlockNamesColumns.All,
                BlockNamesDT.Insert, BlockNamesDT.UpdateByID, BlockNamesDT.DeleteByID, BlockNamesDT.Search, null);
        }

        [Fact]
        public void ConfigurationDT_round_trip()
        {
            RoundTrip(new[] { NewID(), TestDb.NewCode("CF"), "mô tả", "3420" }, 1, "Code",
                (ByCol<ConfigurationColumns>)ConfigurationDT.GetConfigurationsByCol, ConfigurationColumns.All,
                ConfigurationDT.Insert, ConfigurationDT.UpdateByID, ConfigurationDT.DeleteByID, ConfigurationDT.Search, null);
        }

        [Fact]
        public void AdType_PriceDT_round_trip()
        {
            // AdType_Price rows need an AdType and a Price first, and no search delegate is passed
            // for this table.
            string adType = NewID(), price = NewID();
            TestDb.Exec("INSERT INTO AdType (ID, Code, Name) VALUES (@p0, @p1, @p1)", Guid.Parse(adType), TestDb.NewCode("AT"));
            TestDb.Exec("INSERT INTO Price (ID, Code, Name) VALUES (@p0, @p1, @p1)", Guid.Parse(price), TestDb.NewCode("PR"));
            RoundTrip(new[] { NewID(), "Giá loại QC", TestDb.NewCode("AP"), adType, price, "mô tả" }, 2, "Code",
                (ByCol<AdType_PriceColumns>)AdType_PriceDT.GetAdType_PricesByCol, AdType_PriceColumns.All,
                AdType_PriceDT.Insert, AdType_PriceDT.UpdateByID, AdType_PriceDT.DeleteByID, null, null);
        }

        [Fact]
        public void EcsField_gives_null_for_an_unknown_column()
        {
            // The test expects null for both, a bracketed unknown name and plain "Code".
            Assert.Null(ContractTypeDT.EcsField("[Nope]", "x"));
            Assert.Null(PriceDT.EcsField("Code", "x"));
        }

        [Fact]
        public void Search_skips_unknown_columns_and_operators_and_empty_values()
        {
            TestDb.Start();
            // The same ID and code go into ProductCategory and Price, so the Code filter finds one
            // row in each.
            string id = NewID(), code = TestDb.NewCode("PC");
            ProductCategoryDT.Insert(new[] { id, code, "Ngành", "" });
            PriceDT.Insert(new[] { id, code, "Giá", "1", "" });
            // Only the last filter can narrow the search: the others name an unknown column, use
            // an operator text that is not recognized, or have an empty value.
            List<SearchFilter> filters = new List<SearchFilter>
            {
                new SearchFilter { Name = "Nope", Code = "=", DefaultValue = "x" },
                new SearchFilter { Name = "Name", Code = "; DELETE FROM Price; --", DefaultValue = "x" },
                new SearchFilter { Name = "Name", Code = "=", DefaultValue = "" },
                new SearchFilter { Name = "Code", Code = "=", DefaultValue = code }
            };
            string[][] table;

            PriceDT.Search(filters, out table);
            Assert.Equal(id, table.Single()[0]);
            ProductCategoryDT.Search(filters, out table);
            Assert.Equal(id, table.Single()[0]);
            // Only the empty-value filter and the Code filter are passed; no contract type has
            // this code, so the result is empty.
            ContractTypeDT.Search(filters.Skip(2).ToList(), out table);
            Assert.Empty(table);
        }
    }
}
