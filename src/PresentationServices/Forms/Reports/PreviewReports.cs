using DevExpress.XtraReports.UI;

// The printed reports of the report filter; each previews the rows bound to it (XtraReport).
namespace TestProject
{
    /// <summary>Bảng kê GRP.</summary>
    public class BangKeBanGRP : XtraReport { }

    /// <summary>Doanh thu phát sóng tổng hợp.</summary>
    public class rptDoanhThuPhatSong : XtraReport { }

    /// <summary>Theo dõi discount GRP.</summary>
    public class TheoDoiDiscountGRPRpt : XtraReport { }

    /// <summary>Theo dõi thời lượng phát sóng (MelriTra).</summary>
    public class BaoCaoThoiLuong_MelriTra : XtraReport { }

    /// <summary>Phiếu đăng ký quảng cáo.</summary>
    public class rptPhieuDangKyQuangCao : XtraReport { }

    /// <summary>Thời lượng theo khách hàng.</summary>
    public class rptThoiLuongTheoKH : XtraReport { }
}

namespace WindowsFormsApplication1
{
    /// <summary>Chi tiết phát sóng của khách hàng.</summary>
    public class rptCNPS : XtraReport { }
}
