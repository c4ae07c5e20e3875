// Test-only stand-in for the two WPF members the data layer names; WPF does not run on Linux.
using System.Collections.Generic;

namespace System.Windows
{
    public static class MessageBox
    {
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string text)
        {
            Shown.Add(text);
        }
    }
}

namespace System.Windows.Controls
{
    public class TextBox
    {
        public string Text { get; set; }
    }
}
