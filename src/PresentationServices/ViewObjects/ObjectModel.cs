using System;

namespace TVAMS.PresentationServices.ViewObjects
{
    /// <summary>
    /// Base of the models the screens show. A lookup shows an object as "CODE - Name" (ToCode);
    /// GetCodeFrom takes the code back out of that text.
    /// </summary>
    public abstract class ObjectModel
    {
        private const string SEPARATOR = " - ";

        public abstract Guid GetID();
        public abstract void SetID(Guid id);
        public abstract string GetCode();
        public abstract void SetCode(string code);

        public static string ToCode(string code, string name)
        {
            return code + SEPARATOR + name;
        }

        /// <summary>The code part of ToCode's text, trimmed; a bare code gives itself back.</summary>
        public static string GetCodeFrom(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            int separator = text.IndexOf(SEPARATOR);
            return (separator < 0 ? text : text.Substring(0, separator)).Trim();
        }
    }
}
