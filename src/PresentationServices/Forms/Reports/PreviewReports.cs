using DevExpress.XtraReports.UI;

// The printed reports of the report filter; each previews the rows bound to it under its title.
namespace TestProject
{
    /// <summary>
    /// Each report here sets only its DisplayName; the rows come from whatever DataSource the
    /// caller binds before previewing.
    /// </summary>
    public class BangKeBanGRP : XtraReport
    {
        public BangKeBanGRP() { DisplayName = "Bảng kê GRP"; }
    }

    public class rptDoanhThuPhatSong : XtraReport
    {
        public rptDoanhThuPhatSong() { DisplayName = "Doanh thu phát sóng tổng hợp"; }
    }

    public class TheoDoiDiscountGRPRpt : XtraReport
    {
        public TheoDoiDiscountGRPRpt() { DisplayName = "Theo dõi discount GRP"; }
    }

    public class BaoCaoThoiLuong_MelriTra : XtraReport
    {
        public BaoCaoThoiLuong_MelriTra() { DisplayName = "Theo dõi thời lượng phát sóng"; }
    }

    public class rptPhieuDangKyQuangCao : XtraReport
    {
        public rptPhieuDangKyQuangCao() { DisplayName = "Phiếu đăng ký quảng cáo"; }
    }

    public class rptThoiLuongTheoKH : XtraReport
    {
        public rptThoiLuongTheoKH() { DisplayName = "Thời lượng theo khách hàng"; }
    }
}

namespace WindowsFormsApplication1
{
    /// <summary>
    /// This report sits in the WindowsFormsApplication1 namespace, not TestProject, so callers must
    /// name it from there.
    /// </summary>
    public class rptCNPS : XtraReport
    {
        public rptCNPS() { DisplayName = "Chi tiết phát sóng của khách hàng"; }
    }
}
