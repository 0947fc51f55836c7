/*
 * Builds the ad-scheduling reports selected on the filter form. The View button runs the query for
 * the checked radio button. A few reports open a DevExpress preview directly. The rest record
 * their ID, name and query in CurrentReport and pass their data to GridDataRpt, after
 * MainSetDataset has reworked revenue rows. The helpers below merge consecutive rows that share
 * the same keys into one printed row, and they depend on the source being sorted so that equal
 * keys sit next to each other. DisplayFinaceReports must run before the form is first shown,
 * because the Load handler reads the title it sets.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TVAMS.Defs;
using TVAMS.PresentationServices.Forms.ListFrms;
using TVAMS.PresentationServices.Forms.Reports;
using TVAMS.PresentationServices.ReportController;
using TVAMS.UTIL;
using DataAccessServices;
using TestProject;
using DataTranslationServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    public partial class ReportFilterFrm : Form
    {
        /// <summary>
        /// Each checked radio button runs its own query into mainDataset. The checks are
        /// independent ifs, so a later checked branch replaces an earlier one's data and
        /// CurrentReport. Branches that end in return open their own report; all others fall
        /// through to the shared grid at the end.
        /// </summary>
        private void simpleButton_View_Click(object sender, EventArgs e)
        {
            // A fresh ReportName for each click keeps ID, name and query from an earlier run from
            // leaking into this one.
            CurrentReport = new ReportName();
            // baocaodt mirrors the revenue option so other code can read it without checking the
            // radio button.
            baocaodt.Checked = radioButton_DoanhThuPS.Checked;
            DBAccess _dBProvider = DBAccess.CreateInstance();
            DataSet mainDataset = new DataSet();
            // The GRP listing is built by GetBangKeGRP, not by a query string, and is previewed
            // directly without the grid.
            if (radioButton_BangKeGRP.Checked)
            {
                BangKeBanGRP rpt = new BangKeBanGRP();
                mainDataset = GetBangKeGRP();
                // An empty DataSet (no tables) means no data. The user gets a message box and no
                // preview opens.
                if (mainDataset.Tables.Count > 0)
                    rpt.DataSource = mainDataset.Tables[0];
                else
                {
                    XtraMessageBox.Show("Không có dữ liệu");
                    return;
                }
                rpt.ShowPreview();
                return;
            }
            if (radioButton_BangKeHD.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeHopDong, out mainDataset);
                CurrentReport.ID = "BangKeHopDong";
                CurrentReport.Name = "Bảng kê hợp đồng";
                CurrentReport.Query = BangKeHopDong;
            }
            if (radioButton_BangKeQC.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeQuangCao, out mainDataset);
                CurrentReport.ID = "BangKeQuangCao";
                CurrentReport.Name = "Bảng kê quảng cáo";
                CurrentReport.Query = BangKeQuangCao;
            }
            if (radioButton_BangKeThucBook.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeTheoDoiThucBookQuaTungThoiKy, out mainDataset);
                CurrentReport.ID = "BangKeTheoDoiThucBookQuaTungThoiKy";
                CurrentReport.Name = "Bảng kê thực book qua từng thời kỳ";
                CurrentReport.Query = BangKeTheoDoiThucBookQuaTungThoiKy;
            }
            if (radioButton_BangKeTraQuyenLoi.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeTheoDoiTraQuyenLoi, out mainDataset);
                CurrentReport.ID = "BangKeTheoDoiTraQuyenLoi";
                CurrentReport.Name = "Bảng kê theo dõi trả quyền lợi";
                CurrentReport.Query = BangKeTheoDoiTraQuyenLoi;
            }
            if (radioButton_BangKeVTUT.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeTheoDoiViTriUUTien, out mainDataset);
                CurrentReport.ID = "BangKeTheoDoiViTriUUTien";
                CurrentReport.Name = "Bảng kê theo dõi vị trí ưu tiên";
                CurrentReport.Query = BangKeTheoDoiViTriUUTien;
            }
            if (radioButton_TinhHinhTraQuyenLoi.Checked)
            {
                _dBProvider.ExecuteQuery(TinhHinhTraQuyenLoiQuangCaoRpt, out mainDataset);
                CurrentReport.ID = "TinhHinhTraQuyenLoiQuangCaoRpt";
                CurrentReport.Name = "Tình hình trả quyền lợi quảng cáo";
                CurrentReport.Query = TinhHinhTraQuyenLoiQuangCaoRpt;
            }
            if (radioButton_TLTongHop.Checked)
            {
                // ThoiLuongTongHop is a method, so it is called twice: once to run and once to
                // store the query text.
                _dBProvider.ExecuteQuery(ThoiLuongTongHop(), out mainDataset);
                CurrentReport.ID = "ThoiLuongTongHop";
                CurrentReport.Name = "Thời lượng tổng hợp";
                CurrentReport.Query = ThoiLuongTongHop();
            }
            if (radioButton_ThoiLuong.Checked) //Bao cao day thoi luong
            {
                _dBProvider.ExecuteQuery(ThoiLuong, out mainDataset);
                // Adds the remaining-duration column and rewrites broadcast times in place before
                // the grid sees the rows.
                CreateRemainingDur(mainDataset);
                CurrentReport.ID = "ThoiLuong";
                CurrentReport.Name = "Báo cáo thời lượng";
                CurrentReport.Query = ThoiLuong;
            }
            if (radioButton_DoanhThuPS.Checked)
            {
                _dBProvider.ExecuteQuery(DoanhThu, out mainDataset);

                // Replaces each broadcast time with zero-padded text. A value of 7:05:03 becomes
                // "07:05:03", because the "0,0" pattern pads to two digits.
                for (int i = 0; i < mainDataset.Tables[0].Rows.Count; i++)
                {
                    DateTime date = DBToVarConverter.ToDateTime(mainDataset.Tables[0].Rows[i]["Giờ phát sóng"]);
                    mainDataset.Tables[0].Rows[i]["Giờ phát sóng"] = string.Format("{0:0,0}:{1:0,0}:{2:0,0}", date.Hour, date.Minute, date.Second);
                }
                CurrentReport.ID = "DoanhThu";
                CurrentReport.Name = "Báo cáo doanh thu";
                CurrentReport.Query = DoanhThu;
            }
            if (radioButton_CPKT.Checked)
            {
                _dBProvider.ExecuteQuery(CPKT, out mainDataset);

                CurrentReport.ID = "CPKT";
                CurrentReport.Name = "CPKT";
                CurrentReport.Query = CPKT;
            }
            if (radioButton_BangKeChiTietQCTH.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeChiTietQCTH, out mainDataset);
                CurrentReport.ID = "BangKeChiTietQuangCaoTH";
                CurrentReport.Name = "Bảng kê chi tiêt quảng cáo truyền hình";
                CurrentReport.Query = BangKeChiTietQCTH;
            }
            if (radioButton_BangKeChiTietQCTH.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeChiTietQCTH, out mainDataset);
                CurrentReport.ID = "BangKeChiTietQuangCaoTH";
                CurrentReport.Name = "Bảng kê chi tiêt quảng cáo truyền hình";
                CurrentReport.Query = BangKeChiTietQCTH;
            }
            if (radioButton_NotBroadcastYet.Checked)
            {
                _dBProvider.ExecuteQuery(BangKeSpotKhongPhat, out mainDataset);
                CurrentReport.ID = "BangKeSpotKhongPhat";
                CurrentReport.Name = "Bảng kê spot không phát";
                CurrentReport.Query = BangKeSpotKhongPhat;
            }
            if (radioButton_BangTongKetQuangCaoVaViTriUT.Checked)
            {
                _dBProvider.ExecuteQuery(BangTongKetQuangCaoVaViTriUT, out mainDataset);
                CurrentReport.ID = "BangTongKetQuangCaoVaViTriUT";
                CurrentReport.Name = "Bảng tổng kết quảng cáo và vị trí ưu tiên";
                CurrentReport.Query = BangTongKetQuangCaoVaViTriUT;
            }
            if (radioButton_BangGiaPS.Checked)
            {
                _dBProvider.ExecuteQuery(BangGiaPS, out mainDataset);
                CurrentReport.ID = "BangGiaPS";
                CurrentReport.Name = "Bảng giá phát sóng";
                CurrentReport.Query = BangGiaPS;
            }
            if (radioButton_CusTape.Checked)
            {
                _dBProvider.ExecuteQuery(CusTape, out mainDataset);
                CurrentReport.ID = "CusTape";
                CurrentReport.Name = "Danh sách khách hàng của băng hình";
                CurrentReport.Query = CusTape;
            }
            if (radioButton_FirstAiring.Checked)
            {
                _dBProvider.ExecuteQuery(FirstAiring, out mainDataset);
                CurrentReport.ID = "FirstAiring";
                CurrentReport.Name = "Danh sách băng hình phát lần đầu";
                CurrentReport.Query = FirstAiring;
            }
            if (radioButton_NotAirTape.Checked)
            {
                _dBProvider.ExecuteQuery(NotAiredTape, out mainDataset);
                CurrentReport.ID = "NotAiredTape";
                CurrentReport.Name = "Danh sách băng hình không phát";
                CurrentReport.Query = NotAiredTape;
            }
            if (radioButton_ChiTietDoanhThuGRP.Checked)
            {
                _dBProvider.ExecuteQuery(ChiTietDoanhThuGRP, out mainDataset);
                CurrentReport.ID = "ChiTietDoanhThuGRP";
                CurrentReport.Name = "Chi tiết doanh thu phát sóng GRP";
                CurrentReport.Query = ChiTietDoanhThuGRP;
            }
            if (radioButton_TLSD.Checked)
            {
                _dBProvider.ExecuteQuery(TLSD, out mainDataset);
                CurrentReport.ID = "TLSD";
                CurrentReport.Name = "Thời lượng sử dụng";
                CurrentReport.Query = TLSD;
            }
            if (radioButton_TKgiablock.Checked)
            {
                _dBProvider.ExecuteQuery(ThongKeGiaBlock, out mainDataset);
                CurrentReport.ID = "TKGBL";
                CurrentReport.Name = "Thống kê giá và block";
                CurrentReport.Query = ThongKeGiaBlock;
            }

            // This report and the next two check Rows.Count only after binding Tables[0]. They
            // show a message and return when no rows came back.
            if (radioButton_DoanhThuPSTH.Checked)
            {
                _dBProvider.ExecuteQuery(DoanhThuPhatSong, out mainDataset);
                rptDoanhThuPhatSong rpt = new rptDoanhThuPhatSong();
                rpt.DataSource = mainDataset.Tables[0];
                if (mainDataset.Tables[0].Rows.Count <= 0)
                {
                    XtraMessageBox.Show("Không có dữ liệu");
                    return;
                }
                rpt.ShowPreview();
                return;
            }
            if (radioButton_TheoDoiDiscountGRP.Checked)
            {
                mainDataset = GetTheoDoiDiscountGRP();
                TheoDoiDiscountGRPRpt rpt = new TheoDoiDiscountGRPRpt();
                rpt.DataSource = mainDataset.Tables[0];
                if (mainDataset.Tables[0].Rows.Count <= 0)
                {
                    XtraMessageBox.Show("Không có dữ liệu");
                    return;
                }
                rpt.ShowPreview();
                return;
            }
            if (radioButton_BangTheoDoiTLPS_MelriTra.Checked)
            {
                mainDataset = GetBangTheoDoiTLPS();
                BaoCaoThoiLuong_MelriTra rpt = new BaoCaoThoiLuong_MelriTra();
                rpt.DataSource = mainDataset.Tables[0];
                if (mainDataset.Tables[0].Rows.Count <= 0)
                {
                    XtraMessageBox.Show("Không có dữ liệu");
                    return;
                }
                rpt.ShowPreview();
                return;
            }
            // The registration form skips the grid, because PrintPhieuDangKy merges and previews
            // the rows itself.
            if (radioButton_PhieuDangKy.Checked)
            {
                _dBProvider.ExecuteQuery(PhieuDangKyQC, out mainDataset);
                PrintPhieuDangKy(mainDataset);
                return;
            }
            if (radioButton_DoanhsoLichhuy.Checked)
            {
                _dBProvider.ExecuteQuery(DoanhSoLichHuy, out mainDataset);
                CurrentReport.ID = "DoanhSoLichHuy";
                CurrentReport.Name = "Báo cáo doanh số lịch huỷ";
                CurrentReport.Query = DoanhSoLichHuy;
            }
            // Every branch that did not return reaches here, carrying mainDataset and
            // CurrentReport from the last checked branch.
            GridDataRpt form = new GridDataRpt();

            // Thiet lap cac dataset mac dinh

            DataSet temp = MainSetDataset(_dBProvider, mainDataset);

            // The reworked DataSet is also kept in maintDataSet, so later code sees the same rows
            // the grid shows.
            if (temp != null)
            {
                mainDataset = temp;
                maintDataSet = mainDataset;
            }

            // GridDataRpt receives this form as owner along with the final data.
            form.Execute(this, mainDataset);
        }

        /// <summary>
        /// Only the revenue report is changed; for every other report the input DataSet comes back
        /// as it is. For each row whose section has BookPolicy 2, the section's Value less its
        /// bonus-discount percent is spread evenly across that section's rows in "Tổng cộng".
        /// Example: Value 10,000,000 with discount 10 gives 9,000,000; with 3 rows in the section,
        /// each row gets 3,000,000.
        /// </summary>
        public DataSet MainSetDataset(DBAccess _dBProvider, DataSet mainDataset)
        {

            // If the query returned no tables, the cached MainDatasetTemp is used instead. The
            // code then expects at least one table.
            if (radioButton_DoanhThuPS.Checked) //Baocaodoanhthu
            {
                //Baocaodoanhthu
                if (MainDatasetTemp != null && mainDataset.Tables.Count == 0)
                {
                    mainDataset = MainDatasetTemp;
                }
                DataSet dsBookPolicy = new DataSet();
                DataTable Table = new DataTable();
                string sqltable = "";

                // The first table is copied, so the changes go into a new table and not the one
                // passed in.
                Table = mainDataset.Tables[0].Copy();
                // All contract sections are loaded once here. Each report row is then matched
                // against them in memory by CodeCS.
                sqltable = "select BookPolicy,Value,Code,BonusDiscount from ContractSection";
                _dBProvider.ExecuteQuery(sqltable, out dsBookPolicy);
                for (int i = 0; i < Table.Rows.Count; i++)
                {
                    DataSet ds = CodeCS(dsBookPolicy.Tables[0], Table.Rows[i]["Điều khoản"].ToString());
                    // Rows whose section is not in ContractSection keep their original "Tổng
                    // cộng".
                    if (ds.Tables[0].Rows.Count > 0)
                    {

                        // CodeCS makes untyped (string) columns, so BookPolicy and Value are
                        // parsed from text. If several sections share a code, only the first match
                        // is used.
                        int BookPolicy = int.Parse(ds.Tables[0].Rows[0]["BookPolicy"].ToString());
                        if (BookPolicy == 2)
                        {
                            double Value = double.Parse(ds.Tables[0].Rows[0]["Value"].ToString());
                            // The divisor is at least 1, because the current row itself carries
                            // this section code in "Điều khoản".
                            int sectionRowCount = countCS(Table, ds.Tables[0].Rows[0]["Code"].ToString());
                            #region
                            // This runs one database query for each qualifying row. The query
                            // returns the bonus discount for the section within the selected
                            // months.
                            DataSet dse = BonusDiscount(ds.Tables[0].Rows[0]["Code"].ToString());
                            Object bonusDis = dse.Tables[0].Rows[0]["BonusDiscount"];
                            decimal discount = 0;
                            // A null or empty discount leaves the discount at 0, so Value passes
                            // through unchanged.
                            if (bonusDis != null && !string.IsNullOrEmpty(bonusDis.ToString()))
                            {
                                // This is an unboxing cast, so it only succeeds when the query
                                // returns the column as decimal.
                                discount = (decimal)bonusDis;
                            }
                            double tl = Value * Convert.ToDouble(discount) / 100;
                            Value = Value - tl;
                            #endregion

                            Table.Rows[i]["Tổng cộng"] = Value / sectionRowCount;
                        }
                    }
                }

                // The edited copy is wrapped in a new single-table DataSet, which becomes the
                // result.
                mainDataset = new DataSet();
                mainDataset.Tables.Add(Table);
            }

            return mainDataset;
        }


        /// <summary>
        /// Returns a DataSet whose single table holds every row of tb with a matching Code. The
        /// table has BookPolicy, Value, Code and BonusDiscount as string columns. When nothing
        /// matches, the table is empty but still present, so callers can test Rows.Count safely.
        /// </summary>
        private DataSet CodeCS(DataTable tb, string code)
        {
            DataSet ds = new DataSet();
            DataTable sectionTable = new DataTable();
            sectionTable.Columns.Add("BookPolicy");
            sectionTable.Columns.Add("Value");
            sectionTable.Columns.Add("Code");
            sectionTable.Columns.Add("BonusDiscount");

            for (int i = 0; i < tb.Rows.Count; i++)
            {
                if (tb.Rows[i]["Code"].ToString() == code)
                {
                    DataRow dr;
                    dr = sectionTable.NewRow();
                    dr["BookPolicy"] = tb.Rows[i]["BookPolicy"];
                    dr["Value"] = tb.Rows[i]["Value"];
                    dr["Code"] = tb.Rows[i]["Code"];
                    dr["BonusDiscount"] = tb.Rows[i]["BonusDiscount"];

                    sectionTable.Rows.Add(dr);

                }
            }


            ds.Tables.Add(sectionTable);
            return ds;


        }
        /// <summary>
        /// Counts the rows of the report table whose "Điều khoản" exactly matches the given section
        /// code. MainSetDataset divides by this count.
        /// </summary>
        private int countCS(DataTable table, string contractsection)
        {
            int count = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (contractsection == table.Rows[i]["Điều khoản"].ToString())
                {
                    count = count + 1;
                }
            }
            return count;

        }

        /// <summary>
        /// Builds the bonus-discount query for one section code over whole months: from the first
        /// day of FromDate's month to the last day of ToDate's month. Single quotes in the code are
        /// doubled before it goes into the SQL text. Callers read Rows[0] of the result.
        /// </summary>
        public DataSet BonusDiscount(string ContracSection)
        {
            string sSql =
@"select [dbo].[ToMoney]("+ UserID + @", c.CS_ID, c.CS_BonusDiscount, 0) as BonusDiscount from dbo.vwBooking b INNER JOIN
			dbo.vwContract c ON b.BS_ContractSectionID = c.CS_ID INNER JOIN
			Customer cus ON cus.Code = c.Cus_Code INNER JOIN
			dbo.vwTape t ON b.BS_TapeID = t.T_ID INNER JOIN
			dbo.vwBlock bl ON b.S_SubBlockID = bl.SB_ID and b.SP_BookDate between bl.BN_StartDate and bl.BN_EndDate INNER JOIN
			dbo.DaySession dp ON bl.B_DaySessionID = dp.ID LEFT JOIN
			dbo.Chanel cn ON b.BS_ChanelID = cn.ID	
    where b.SP_Status in (0, 1, 4) and " + Paramenterized("b.SP_BookDate", " >= ", DateTimeUtil.GetFirstDateOfMonth(FromDate)) + " and " +
    Paramenterized("b.SP_BookDate", " <= ", DateTimeUtil.GetLastDateOfMonth(ToDate)) +
    " and c.CS_Code='" + (ContracSection ?? "").Replace("'", "''") + @"' GROUP BY c.CT_Code, c.C_Code, c.CS_Code,
			c.Cus_Name, c.C_ID, c.CS_BookPolicy, c.CS_Value, 
			t.T_Code, 
			t.P_Name,
			t.T_Name,			
			t.T_Duration, 
            bl.SB_Order,		
			bl.SB_Name,
            bl.SB_StartTime,
            bl.BN_Name,
			b.SP_GrossAmount,
			c.CS_Discount, c.CS_PriorityDiscount,	b.P_Discount, b.P_PriorityDiscount, c.CS_BonusDiscount,
            year(b.SP_BookDate),
            month(b.SP_BookDate),
            --b.SP_BookDate,
			b.SP_GrossPriorityAmount,	
			cus.PrintedName, 
			cus.Address,
			cus.Phone,
			cus.Fax,		
            bl.BN_StartTime, 	
			bl.BN_BroadcastTime,c.CS_ID
	    ORDER BY c.CT_Code, c.C_Code, c.CS_Code,
			c.Cus_Name,
            --bl.SB_StartTime,
            --bl.SB_Name,
            --bl.BN_Name,
            t.P_Name,	
            t.T_Name,	
			t.T_Code, 	
			t.T_Duration,
            bl.BN_StartTime, 
            bl.BN_BroadcastTime,
            bl.SB_Order
		--		WHERE (@sectionID <= 0 OR b.SectionID = @sectionID) AND
		--(@contractID < 400 OR c.ContractID = @contractID)AND
		--(@Customer = 0 OR c.CustomerCode = @Customer) AND
		--b.SpotDate BETWEEN @FromDate AND @ToDate
  --      and b.Isstatus in (0,1,4)";

            DBAccess dbAccess = DBAccess.CreateInstance();
            DataSet ds = new DataSet();
            dbAccess.ExecuteQuery(sSql, out ds);

            return ds;

        }

        /// <summary>
        /// Adds a "T/L còn lại" column, which is the maximum duration less a running total of tape
        /// length times spot count. The total restarts whenever CUT changes, so rows of one cut
        /// must be consecutive. Example: with a maximum of 600, a row with 30 × 4 leaves 480, and a
        /// next row of the same cut with 15 × 2 leaves 450.
        /// </summary>
        public static void CreateRemainingDur(DataSet ds)
        {
            // The new column is typed int. The duration columns read below are unboxed directly as
            // int, so they must come back from the query as int.
            ds.Tables[0].Columns.Add("T/L còn lại", typeof(int));
            string currentCut = "";
            int totalTL = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DateTime broadcastTime = DBToVarConverter.ToDateTime(ds.Tables[0].Rows[i]["T/g PS"]);
                ds.Tables[0].Rows[i]["T/g PS"] = string.Format("{0:0,0}:{1:0,0}:{2:0,0}", broadcastTime.Hour, broadcastTime.Minute, broadcastTime.Second);
                // A cut that reappears later in a different place starts a new running total.
                // Totals are not carried across the gap.
                if (currentCut != ds.Tables[0].Rows[i]["CUT"].ToString())
                {
                    currentCut = ds.Tables[0].Rows[i]["CUT"].ToString();
                    totalTL = 0;
                }
                totalTL += (int)ds.Tables[0].Rows[i]["T/L băng"] * (int)ds.Tables[0].Rows[i]["Số spot"];
                ds.Tables[0].Rows[i]["T/L còn lại"] = (int)ds.Tables[0].Rows[i]["T/L tối đa"] - totalTL;
            }
        }

        /// <summary>
        /// Merges consecutive rows with the same Product and TapeCode into one numbered row. For
        /// each of date1 to date31, it joins the day strings and counts characters. SpotNum is the
        /// total number of characters. PriorityNum counts the characters other than 'A'.
        /// </summary>
        private void PrintPhieuDangKy(DataSet ds)
        {
            rptPhieuDangKyQuangCao rpt = new rptPhieuDangKyQuangCao();
            DataTable source = ds.Tables[0];
            DataTable dt = new DataTable();
            // CopyTable copies only the columns. Rows are added one at a time below, so merged
            // rows can be changed before the next group.
            CopyTable(source, dt);
            dt.Columns.Add(new DataColumn("STT", typeof(int)));
            dt.Columns.Add(new DataColumn("SpotNum", typeof(int)));
            dt.Columns.Add(new DataColumn("PriorityNum", typeof(int)));
            int stt = 1;
            for (int i = 0; i < source.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                int rIndex = dt.Rows.Count - 1;
                for (int j = 0; j < source.Columns.Count; j++)
                {
                    dt.Rows[rIndex][j] = source.Rows[i][j];
                }
                dt.Rows[rIndex]["STT"] = stt;
                // The group's first row counts its own spots too.
                for (int l = 1; l <= 31; l++)
                {
                    string first = source.Rows[i]["date" + l].ToString();
                    // Example: a day cell "AAB" adds 3 to SpotNum and 1 to PriorityNum. GetValue
                    // turns the new row's empty (DBNull) counters into 0 on the first pass.
                    dt.Rows[rIndex]["PriorityNum"] = GetValue(dt.Rows[rIndex]["PriorityNum"]) + first.Count(c => c != 'A');
                    dt.Rows[rIndex]["SpotNum"] = GetValue(dt.Rows[rIndex]["SpotNum"]) + first.Length;
                }
                int k = i + 1;
                while (k < source.Rows.Count
                    && source.Rows[k]["Product"].ToString() == dt.Rows[rIndex]["Product"].ToString()
                    && source.Rows[k]["TapeCode"].ToString() == dt.Rows[rIndex]["TapeCode"].ToString())
                {
                    for (int l = 1; l <= 31; l++)
                    {
                        dt.Rows[rIndex]["date" + l] = dt.Rows[rIndex]["date" + l].ToString() + source.Rows[k]["date" + l].ToString();
                        string append = source.Rows[k]["date" + l].ToString();
                        int priorityNum = 0;
                        foreach (char c in append)
                        {
                            if (c != 'A') priorityNum++;
                        }
                        dt.Rows[rIndex]["PriorityNum"] = GetValue(dt.Rows[rIndex]["PriorityNum"]) + priorityNum;
                        dt.Rows[rIndex]["SpotNum"] = GetValue(dt.Rows[rIndex]["SpotNum"]) + append.Length;

                        // The Book column becomes a comma-separated list. ExistBook stops a
                        // booking code from being added again for each of the 31 days.
                        if (!ExistBook(dt.Rows[rIndex]["Book"].ToString(), source.Rows[k]["Book"].ToString()))
                        {
                            dt.Rows[rIndex]["Book"] = dt.Rows[rIndex]["Book"].ToString() + "," + source.Rows[k]["Book"].ToString();
                        }
                    }
                    k++;
                }
                // Moves i to the last merged row, so the loop's i++ starts on the first row of the
                // next group.
                i = k - 1;
                stt++;
            }
            rpt.DataSource = dt;
            rpt.ShowPreview();
        }

        /// <summary>
        /// Checks for an exact, case-sensitive match of nbook among the comma-separated entries. An
        /// empty list string gives one empty entry, which matches only an empty nbook.
        /// </summary>
        private bool ExistBook(string books, string nbook)
        {
            if(books == null) return false;
            foreach (string book in books.Split(','))
            {
                if (book == nbook) return true;
            }
            return false;
        }

        /// <summary>
        /// Merges consecutive rows for the same Customer by adding up each spot-length count, Popup
        /// and Amount onto the group's first row. Any value GetValue cannot parse as an int counts
        /// as 0.
        /// </summary>
        private void PrintBaoCaoThoiLuong(DataSet ds)
        {
            rptThoiLuongTheoKH rpt = new rptThoiLuongTheoKH();
            DataTable source = ds.Tables[0];
            DataTable dt = new DataTable();
            CopyTable(source, dt);
            for (int i = 0; i < source.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                int rIndex = dt.Rows.Count - 1;
                for (int j = 0; j < source.Columns.Count; j++)
                {
                    dt.Rows[rIndex][j] = source.Rows[i][j];
                }
                int k = i + 1;
                while (k < source.Rows.Count
                    && source.Rows[k]["Customer"].ToString() == dt.Rows[rIndex]["Customer"].ToString())
                {
                    dt.Rows[rIndex]["Spot1800"] = GetValue(dt.Rows[rIndex]["Spot1800"]) + GetValue(source.Rows[k]["Spot1800"]);
                    dt.Rows[rIndex]["Spot600"] = GetValue(dt.Rows[rIndex]["Spot600"]) + GetValue(source.Rows[k]["Spot600"]);
                    dt.Rows[rIndex]["Spot300"] = GetValue(dt.Rows[rIndex]["Spot300"]) + GetValue(source.Rows[k]["Spot300"]);
                    dt.Rows[rIndex]["Spot180"] = GetValue(dt.Rows[rIndex]["Spot180"]) + GetValue(source.Rows[k]["Spot180"]);
                    dt.Rows[rIndex]["Spot60"] = GetValue(dt.Rows[rIndex]["Spot60"]) + GetValue(source.Rows[k]["Spot60"]);
                    dt.Rows[rIndex]["Spot45"] = GetValue(dt.Rows[rIndex]["Spot45"]) + GetValue(source.Rows[k]["Spot45"]);
                    dt.Rows[rIndex]["Spot30"] = GetValue(dt.Rows[rIndex]["Spot30"]) + GetValue(source.Rows[k]["Spot30"]);
                    dt.Rows[rIndex]["Spot15"] = GetValue(dt.Rows[rIndex]["Spot15"]) + GetValue(source.Rows[k]["Spot15"]);
                    dt.Rows[rIndex]["Spot5"] = GetValue(dt.Rows[rIndex]["Spot5"]) + GetValue(source.Rows[k]["Spot5"]);
                    dt.Rows[rIndex]["Popup"] = GetValue(dt.Rows[rIndex]["Popup"]) + GetValue(source.Rows[k]["Popup"]);
                    dt.Rows[rIndex]["Amount"] = GetValue(dt.Rows[rIndex]["Amount"]) + GetValue(source.Rows[k]["Amount"]);
                    k++;
                }
                i = k - 1;
            }
            rpt.DataSource = dt;
            rpt.ShowPreview();
        }

        /// <summary>
        /// Turns zero into an empty cell and any other value into its decimal text.
        /// </summary>
        private string GetCell(int value)
        {
            if(value == 0) return "";
            return value.ToString();
        }

        /// <summary>
        /// Returns 0 for null, DBNull, empty text or anything int.Parse rejects. This lets the
        /// callers add to counters that were never set.
        /// </summary>
        private int GetValue(object obj)
        {
            if (obj == null) return 0;
            try
            {
                return int.Parse(obj.ToString());
            }
            catch(Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Merges consecutive rows that match on customer, section, product, tape name, tape code
        /// and CUT. Each of date1 to date31 is joined into the group's first row before previewing.
        /// </summary>
        private static void PrintCNPS(DataSet ds)
        {
            WindowsFormsApplication1.rptCNPS rpt = new WindowsFormsApplication1.rptCNPS();
            DataTable source = ds.Tables[0];
            DataTable dt = new DataTable();
            CopyTable(source, dt);
            for (int i = 0; i < source.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                int rIndex = dt.Rows.Count - 1;
                for (int j = 0; j < source.Columns.Count; j++)
                {
                    dt.Rows[rIndex][j] = source.Rows[i][j];
                }
                int k = i + 1;
                while (k < source.Rows.Count 
                    && source.Rows[k]["Customer"].ToString() == dt.Rows[rIndex]["Customer"].ToString()
                    && source.Rows[k]["SectionCode"].ToString() == dt.Rows[rIndex]["SectionCode"].ToString()
                    && source.Rows[k]["Product"].ToString() == dt.Rows[rIndex]["Product"].ToString()
                    && source.Rows[k]["TapeName"].ToString() == dt.Rows[rIndex]["TapeName"].ToString()
                    && source.Rows[k]["TapeCode"].ToString() == dt.Rows[rIndex]["TapeCode"].ToString()
                    && source.Rows[k]["CUT"].ToString() == dt.Rows[rIndex]["CUT"].ToString())
                {
                    for (int l = 1; l <= 31; l++)
                    {
                        string field = "date" + l;
                        dt.Rows[rIndex][field] = dt.Rows[rIndex][field].ToString() + source.Rows[k][field].ToString();
                    }
                    k++;
                }
                i = k - 1;
            }
            rpt.DataSource = dt;
            rpt.ShowPreview();
        }

        /// <summary>
        /// Copies only column names and data types into dt. No rows, keys or constraints are
        /// copied, so the caller must fill dt row by row.
        /// </summary>
        private static void CopyTable(DataTable source, DataTable dt)
        {
            for (int i = 0; i < source.Columns.Count; i++)
            {
                dt.Columns.Add(source.Columns[i].ColumnName, source.Columns[i].DataType);
            }
        }

        /// <summary>
        /// Both ends of the block-code range are enabled or disabled together with the checkbox.
        /// </summary>
        private void checkEdit_Block_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_BlockCodeFrom.Enabled = checkEdit_Block.Checked;
            buttonEditUserCtrl_BlockCodeTo.Enabled = checkEdit_Block.Checked;
        }

        private void checkEdit_Customer_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_Contract.Enabled = checkEdit_Contract.Checked;
        }

        private void checkEdit_ContractSection_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_ContractSection.Enabled = checkEdit_ContractSection.Checked;
        }

        private void checkEdit_Product_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_ProductCode.Enabled = checkEdit_Product.Checked;
        }

        private void checkEdit_Tape_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_TapeCode.Enabled = checkEdit_Tape.Checked;
        }

        private void simpleButton_Up_Click(object sender, EventArgs e)
        {

        }

        private void simpleButton_Down_Click(object sender, EventArgs e)
        {

        }

        private void listBox_Order_SelectedIndexChanged(object sender, EventArgs e)
        {
          
        }

        private void checkEdit_BookSchedule_CheckedChanged(object sender, EventArgs e)
        {
            buttonEditUserCtrl_BookSchedule.Enabled = checkEdit_BookSchedule.Checked;
        }

        /// <summary>
        /// Sets default dates: the month so far, with this month and this year on both ends. It
        /// also sets the current quarter, attaches the customer and block pickers, and hides the
        /// price/block report on the finance version of the form.
        /// </summary>
        private void ReportFilterFrm_Load(object sender, EventArgs e)
        {
            dateEdit_FromDate.DateTime = DateTimeUtil.GetFirstDateOfMonth(DateTime.Today);
            dateEdit_ToDate.DateTime = DateTime.Today;

            dateEdit_FromMonth.DateTime = DateTime.Today;
            dateEdit_ToMonth.DateTime = DateTime.Today;

            dateEdit_FromYear.DateTime = DateTime.Today;
            dateEdit_ToYear.DateTime = DateTime.Today;

            // (Month + 2) / 3 maps months 1–3 to quarter 1. Example: May gives 7 / 3 = 2, and
            // December gives 14 / 3 = 4.
            comboBoxEdit_FromQuarter.Text = string.Format("{0}", (DateTime.Today.Month + 2) / 3);
            comboBoxEdit_ToQuarter.Text = string.Format("{0}", (DateTime.Today.Month + 2) / 3);

            listChooseObjCtrl_Customers.buttonEditUserCtrl1.ListFrm = new CustomerListFrm();
            listChooseObjCtrl_Blocks.buttonEditUserCtrl1.ListFrm = new BlockListFrm();
            // This compares against the title that DisplayFinaceReports sets before calling Show,
            // which is why that method sets Text first.
            if (Text == "Báo biểu kế toán")
            {
                radioButton_TKgiablock.Visible = false;
            }
        }

        private void checkEdit_Customer_CheckedChanged_1(object sender, EventArgs e)
        {
            listChooseObjCtrl_Customers.Enabled = checkEdit_Customer.Checked;
        }

        private void checkEdit_BlockList_CheckedChanged(object sender, EventArgs e)
        {
            listChooseObjCtrl_Blocks.Enabled = checkEdit_BlockList.Checked;
        }

        /// <summary>
        /// Reads and writes the title label's text directly, with no separate field.
        /// </summary>
        public string Title
        {
            get { return labelControl_Title.Text; }
            set { labelControl_Title.Text = value; }
        }

        private void labelControl_Title_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Puts each button at the next slot and moves the slot 20 pixels down. The call order
        /// therefore sets the on-screen order, starting from whatever _nextReportLocation holds.
        /// </summary>
        private void DisplayReports(RadioButton rpt)
        {
            rpt.Location = _nextReportLocation;
            _nextReportLocation.Y = _nextReportLocation.Y + 20;
            rpt.Visible = true;
        }

        /// <summary>
        /// Lays out the finance report buttons and then shows the form. Show must come last, so
        /// that the Load handler sees this Text and hides the price/block report.
        /// </summary>
        public void DisplayFinaceReports()
        {
            Title = "Báo biểu kế toán";
            Text = Title;
            
            DisplayReports(radioButton_BangGiaPS);
            DisplayReports(radioButton_BangKeHD);
            DisplayReports(radioButton_BangKeGRP);
            DisplayReports(radioButton_BangKeTraQuyenLoi);
            DisplayReports(radioButton_BangKeThucBook);
            DisplayReports(radioButton_TheoDoiDiscountGRP);
            DisplayReports(radioButton_BangTongKetQuangCaoVaViTriUT);
            DisplayReports(radioButton_ChiTietDoanhThuGRP);
            DisplayReports(radioButton_CusTape);
            DisplayReports(radioButton_DoanhThuPS);
            DisplayReports(radioButton_DoanhThuPSTH);
            DisplayReports(radioButton_BangTheoDoiTLPS_MelriTra);
            DisplayReports(radioButton_TinhHinhTraQuyenLoi);
            DisplayReports(radioButton_DoanhsoLichhuy);
            DisplayReports(radioButton_ThoiLuong);
            DisplayReports(radioButton_TLTongHop);
            Show();
        }
    }
}
