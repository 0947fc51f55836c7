using System;
using System.IO;

namespace TVAMS.Global
{
    /// <summary>
    /// Paths of the files the program reads beside its executable.
    /// </summary>
    public static class Global
    {
        /// <summary>XML file: &lt;database connectionstring="(encrypted)" provider="…"/&gt;.</summary>
        public static string Config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Global.Config");

        /// <summary>XML file: &lt;license key="…"/&gt;.</summary>
        public static string License = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Global.License");

        /// <summary>Base folder of the saved report layouts (RefPath\Layouts\…).</summary>
        public static string RefPath = AppDomain.CurrentDomain.BaseDirectory;
    }
}
