// Stand-in for the Tizen platform (no registry here serves it): NUI's theme manager and theme
// files. A theme keeps its Id and, of each keyed style, the first Text it sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Tizen.NUI.Xaml;

namespace Tizen.NUI
{
    public class Theme
    {
        private readonly Dictionary<string, string> styleTexts;

        public Theme(string xamlFile)
        {
            if (xamlFile == null)
            {
                throw new ArgumentNullException(nameof(xamlFile));
            }
            XDocument document;
            try
            {
                document = XDocument.Parse(File.ReadAllText(xamlFile));
            }
            catch (UnauthorizedAccessException e)
            {
                throw new IOException(e.Message, e);
            }
            catch (XmlException e)
            {
                throw new XamlParseException(e.Message, new XmlLineInfo(e.LineNumber, e.LinePosition));
            }
            Id = (string)document.Root.Attribute("Id");
            styleTexts = document.Root.Elements()
                .Select(style => (Key: style.Attributes().FirstOrDefault(a => a.Name.LocalName == "Key")?.Value, Style: style))
                .Where(style => style.Key != null)
                .ToDictionary(style => style.Key, style => style.Style.DescendantsAndSelf().Attributes("Text").FirstOrDefault()?.Value);
        }

        public string Id { get; }

        internal string StyleText(string style)
        {
            return style != null && styleTexts.TryGetValue(style, out string text) ? text : null;
        }
    }

    public class ThemeChangedEventArgs : EventArgs
    {
        internal ThemeChangedEventArgs(string themeId, string platformThemeId, bool isPlatformThemeChanged)
        {
            ThemeId = themeId;
            PlatformThemeId = platformThemeId;
            IsPlatformThemeChanged = isPlatformThemeChanged;
        }

        public string ThemeId { get; }

        public string PlatformThemeId { get; }

        public bool IsPlatformThemeChanged { get; }
    }

    public static class ThemeManager
    {
        private static string platformThemeId = "org.tizen.default-light-theme";

        internal static bool PlatformThemeEnabled { get; set; }

        internal static Theme CurrentTheme { get; private set; }

        /// <summary>
        /// Null when the application was not created with ThemeOptions.PlatformThemeEnabled.
        /// </summary>
        public static string PlatformThemeId => PlatformThemeEnabled ? platformThemeId : null;

        public static event EventHandler<ThemeChangedEventArgs> ThemeChanged;

        /// <summary>
        /// A null theme fails here with a NullReferenceException when its Id is read, whereas NUI
        /// throws ArgumentNullException.
        /// </summary>
        public static void ApplyTheme(Theme theme)
        {
            CurrentTheme = theme;
            ThemeChanged?.Invoke(null, new ThemeChangedEventArgs(theme.Id, PlatformThemeId, false));
        }

        internal static void ChangePlatformTheme(string id)
        {
            platformThemeId = id;
            ThemeChanged?.Invoke(null, new ThemeChangedEventArgs(CurrentTheme?.Id, id, true));
        }
    }
}

namespace Tizen.NUI.Xaml
{
    public class XamlParseException : Exception
    {
        internal XamlParseException(string message, IXmlLineInfo xmlInfo) : base(message)
        {
            XmlInfo = xmlInfo;
        }

        public IXmlLineInfo XmlInfo { get; }
    }

    internal class XmlLineInfo : IXmlLineInfo
    {
        internal XmlLineInfo(int lineNumber, int linePosition)
        {
            LineNumber = lineNumber;
            LinePosition = linePosition;
        }

        public int LineNumber { get; }

        public int LinePosition { get; }

        public bool HasLineInfo() => true;
    }
}
