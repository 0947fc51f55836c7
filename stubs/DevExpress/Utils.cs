// Stand-in for DevExpress.Utils (DevExpress WinForms, the vendor's library, not available here):
// the enums and small settings objects the program uses, kept as plain values that the other
// stand-ins read (formats for cells and dates, a label's font).
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        False = 1
    }

    public enum FormatType
    {
        None = 0,
        Numeric = 1,
        DateTime = 2
    }

    public enum HorzAlignment
    {
        Center = 2
    }

    /// <summary>Which parts of a layout are saved or restored; the stand-ins always use all of it.</summary>
    public class OptionsLayoutBase
    {
        private static readonly OptionsLayoutBase _full = new OptionsLayoutBase();

        internal OptionsLayoutBase()
        {
        }

        public static OptionsLayoutBase FullLayout
        {
            get { return _full; }
        }
    }

    /// <summary>
    /// A display format. FormatString is a .NET format ("d", "N2") or a composite one ("{0} %");
    /// it applies when FormatType is not None.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        private string _formatString = "";
        private FormatType _formatType;
        internal Action Changed;

        internal FormatInfo()
        {
        }

        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = value ?? ""; Changed?.Invoke(); }
        }

        public FormatType FormatType
        {
            get { return _formatType; }
            set { _formatType = value; Changed?.Invoke(); }
        }

        public override string ToString()
        {
            return _formatType == FormatType.None ? "" : _formatType + " " + _formatString;
        }
    }

    /// <summary>A control's look; only the font is kept, and it is used when Options.UseFont is set.</summary>
    public class AppearanceObject
    {
        private Font _font;
        internal Action Changed;

        internal AppearanceObject()
        {
            Options = new AppearanceOptions(this);
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; Changed?.Invoke(); }
        }

        public AppearanceOptions Options { get; private set; }

        public class AppearanceOptions
        {
            private readonly AppearanceObject _owner;
            private bool _useFont;

            internal AppearanceOptions(AppearanceObject owner)
            {
                _owner = owner;
            }

            public bool UseFont
            {
                get { return _useFont; }
                set { _useFont = value; _owner.Changed?.Invoke(); }
            }
        }
    }
}
